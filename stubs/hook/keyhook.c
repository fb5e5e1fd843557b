/*
 * Stand-in for the Windows keyboard-hook library that ImeBridge imports (built as
 * libBelneDorDll.so beside the program, where Mono finds it for DllImport("BelneDorDll.dll")).
 * There is no keyboard hook here: every call prints one line naming itself and its arguments,
 * each setter keeps its value, and the message ids are fixed values in the registered-message
 * range. It sends no window messages; the tests deliver them to the window as the hook would.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>

static int started, hooked, input_mode, kanji, keys_enabled, hitaiou, display_mode;
static int custom_file, shortcut_mode, chk6ten_mode;
static void *window, *target, *chk6ten_window;

static void say(const char *fmt, ...)
{
	va_list ap;
	va_start(ap, fmt);
	vprintf(fmt, ap);
	va_end(ap);
	putchar('\n');
	fflush(stdout);
}

/* SetStart takes UTF-16 text; it succeeds for a non-empty one. */
int SetStart(const uint16_t *start)
{
	int n = 0;
	while (start && start[n])
		n++;
	started = n > 0;
	say("SetStart length=%d -> %d", n, started);
	return started;
}

int Start6Ten(void) { say("Start6Ten -> %d", started); return started; }
int SetHook(void) { hooked = 1; say("SetHook"); return 1; }
int ResetHook(void) { hooked = 0; say("ResetHook"); return 1; }
int ChgInputMode(int mode) { input_mode = mode; say("ChgInputMode %d", mode); return 1; }
int ChgShortCutMode(int mode) { shortcut_mode = mode; say("ChgShortCutMode %d", mode); return 1; }
void SetHandle(void *hand) { window = hand; say("SetHandle %p", hand); }
void SetTarget(void *hand) { target = hand; say("SetTarget %p", hand); }
void SetChk6TenHandle(void *hand) { chk6ten_window = hand; say("SetChk6TenHandle %p", hand); }
void SetKanji(int ikanji) { kanji = ikanji; say("SetKanji %d", ikanji); }
void KeyEnable(int flag) { keys_enabled = flag; say("KeyEnable %d", flag); }
void SetHitaiou(int val) { hitaiou = val; say("SetHitaiou %d", val); }
void SetMode(int mode) { display_mode = mode; say("SetMode %d", mode); }
void SetCustumFile(int file) { custom_file = file; say("SetCustumFile %d", file); }
void ChgChk6TenMode(int mode) { chk6ten_mode = mode; say("ChgChk6TenMode %d", mode); }

/* Each id is its own, the same on every call, in the registered-message range. */
int GetMesID(void) { say("GetMesID -> %d", 0xC101); return 0xC101; }
int GetMesID2(void) { say("GetMesID2 -> %d", 0xC102); return 0xC102; }
int GetMesID3(void) { say("GetMesID3 -> %d", 0xC103); return 0xC103; }
int GetMesIDChk6TenStart(void) { say("GetMesIDChk6TenStart -> %d", 0xC104); return 0xC104; }
int GetMesIDChk6TenEnd(void) { say("GetMesIDChk6TenEnd -> %d", 0xC105); return 0xC105; }
int GetMesIDChk6TenKey(void) { say("GetMesIDChk6TenKey -> %d", 0xC106); return 0xC106; }
