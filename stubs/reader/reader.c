/*
 * Stand-in for the Windows screen-reader library that KeySender imports (built as libYamTalker.so
 * beside the program, where Mono finds it for DllImport("YamTalker.dll")). There is no screen
 * reader here: Init and SetTalker succeed, ReadMessage and BrailMessage print their text as one
 * line on standard output, GetReader reports the idle state and the Chk* calls report no reader.
 */
#include <stdint.h>
#include <stdio.h>

/* Writes UTF-16 text as UTF-8. */
static void put_utf16(const uint16_t *s)
{
	for (; s && *s; s++) {
		uint32_t c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
		if (c < 0x80) {
			putchar(c);
		} else if (c < 0x800) {
			putchar(0xC0 | c >> 6);
			putchar(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			putchar(0xE0 | c >> 12);
			putchar(0x80 | (c >> 6 & 0x3F));
			putchar(0x80 | (c & 0x3F));
		} else {
			putchar(0xF0 | c >> 18);
			putchar(0x80 | (c >> 12 & 0x3F));
			putchar(0x80 | (c >> 6 & 0x3F));
			putchar(0x80 | (c & 0x3F));
		}
	}
}

int Init(const uint16_t *ini) { (void)ini; return 1; }
int SetTalker(const char *reader, const char *talker) { (void)reader; (void)talker; return 1; }
void Release(void) {}
void StopMessage(void) {}

void ReadMessage(const uint16_t *message)
{
	put_utf16(message);
	putchar('\n');
	fflush(stdout);
}

/* Mono hands this one over as UTF-8. */
void BrailMessage(const char *message)
{
	printf("%s\n", message ? message : "");
	fflush(stdout);
}

int GetReader(void) { return 3; }
int ChkReadWhile(void) { return 0; }
int ChkPcTalker(void) { return 0; }
int ChkXPReader(void) { return 0; }
int ChkFocusTalk(void) { return 0; }
int ChkCatWalk(void) { return 0; }
int ChkNVDA(void) { return 0; }
