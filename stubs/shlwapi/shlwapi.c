/*
 * Stand-in for PathCompactPathEx of Windows' shlwapi.dll, which cannot be had off Windows.
 * Built by src/PDXplorer/PDXplorer.csproj into libshlwapi.so beside PDXplorer.exe; the dllmap in
 * src/PDXplorer/App.config points Mono's "shlwapi.dll" at it. Strings arrive as UTF-8.
 *
 * The path is copied to out, shortened when it does not fit in cchMax characters (the
 * terminating null included): the start of the path is kept, the middle becomes "..." and the
 * last component stays whole; when even that component does not fit, it is cut and ends in "...".
 */
#include <string.h>

static size_t utf8_start(const char *s, size_t n)
{
    while (n > 0 && ((unsigned char)s[n] & 0xC0) == 0x80)
        n--;
    return n;
}

int PathCompactPathEx(char *out, const char *path, unsigned int cchMax, unsigned int flags)
{
    size_t length, max, tailLength, headLength;
    const char *tail;
    (void)flags;

    if (out == NULL || path == NULL || cchMax == 0)
        return 0;

    length = strlen(path);
    max = cchMax - 1;
    if (length <= max) {
        memcpy(out, path, length + 1);
        return 1;
    }

    tail = strrchr(path, '\\');
    if (strrchr(path, '/') > tail)
        tail = strrchr(path, '/');
    if (tail == NULL)
        tail = path;
    tailLength = strlen(tail);

    if (max < 3) {
        headLength = utf8_start(path, max);
        memcpy(out, path, headLength);
        out[headLength] = '\0';
    } else if (tailLength + 3 <= max) {
        headLength = utf8_start(path, max - 3 - tailLength);
        memcpy(out, path, headLength);
        memcpy(out + headLength, "...", 3);
        memcpy(out + headLength + 3, tail, tailLength + 1);
    } else {
        if (tail != path)
            tail++;
        headLength = utf8_start(tail, max - 3);
        memcpy(out, tail, headLength);
        memcpy(out + headLength, "...", 4);
    }
    return 1;
}
