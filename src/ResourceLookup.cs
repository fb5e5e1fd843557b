// Stand-in for the program's hidden-string lookup: it decodes nothing and returns the number's own
// text, so every control text and file-name part that asks for one shows that number.
internal static class ResourceLookup
{
    public static string qu(int number)
    {
        return number.ToString();
    }
}
