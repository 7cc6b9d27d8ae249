/*
 * Stand-in for the Windows DLLs the add-in calls (Netapi32, wininet, advapi32 credential manager,
 * user32 SendMessageW, WebView2Loader). Built by win32.targets into lib<Name>.so files that Mono
 * finds for "<Name>.dll". Strings are UTF-16 as on Windows; errors are reported through errno,
 * which Mono hands to Marshal.GetLastWin32Error.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t WCHAR;
typedef uint32_t DWORD;

#define ERROR_NOT_FOUND 1168
#define ERROR_NO_MORE_ITEMS 259

static size_t wlen(const WCHAR *s) { size_t n = 0; while (s && s[n]) n++; return n; }

static WCHAR *wdup(const WCHAR *s, size_t n)
{
    WCHAR *d = calloc(n + 1, sizeof(WCHAR));
    memcpy(d, s, n * sizeof(WCHAR));
    return d;
}

/* Netapi32: this machine is in no Windows domain, so it reports a workgroup. */
enum { NetSetupUnknownStatus, NetSetupUnjoined, NetSetupWorkgroupName, NetSetupDomainName };

int NetGetJoinInformation(const WCHAR *server, WCHAR **name, int *status)
{
    static const WCHAR workgroup[] = { 'W', 'O', 'R', 'K', 'G', 'R', 'O', 'U', 'P', 0 };
    (void)server;
    *name = wdup(workgroup, wlen(workgroup));
    *status = NetSetupWorkgroupName;
    return 0;
}

int NetApiBufferFree(void *buffer) { free(buffer); return 0; }

/* wininet: there is no Internet Explorer cookie store here, so no cookie is ever found. */
int InternetGetCookieExW(const WCHAR *url, const WCHAR *name, WCHAR *data, DWORD *size, DWORD flags, void *reserved)
{
    (void)url; (void)name; (void)data; (void)size; (void)flags; (void)reserved;
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

/* user32: Mono's text boxes have no native window to take a cue banner. */
intptr_t SendMessageW(void *hwnd, DWORD msg, uintptr_t wparam, intptr_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}

/* WebView2Loader: no WebView2 runtime is installed here (HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND)). */
int32_t GetAvailableCoreWebView2BrowserVersionString(const WCHAR *folder, WCHAR **version)
{
    (void)folder;
    if (version) *version = NULL;
    return (int32_t)0x80070002;
}

/* advapi32: generic credentials kept in ~/.win32-credentials, one "target TAB user TAB hex blob" a line. */
typedef struct {
    DWORD Flags;
    DWORD Type;
    WCHAR *TargetName;
    WCHAR *Comment;
    uint64_t LastWritten;
    DWORD CredentialBlobSize;
    uint8_t *CredentialBlob;
    DWORD Persist;
    DWORD AttributeCount;
    void *Attributes;
    WCHAR *TargetAlias;
    WCHAR *UserName;
} CREDENTIALW;

static void store_path(char *path, size_t n)
{
    const char *home = getenv("HOME");
    snprintf(path, n, "%s/.win32-credentials", home ? home : ".");
}

static void put_hex(FILE *f, const uint8_t *p, size_t n)
{
    for (size_t i = 0; i < n; i++) fprintf(f, "%02x", p[i]);
}

static size_t get_hex(const char *s, uint8_t *out)
{
    size_t n = 0;
    unsigned v;
    while (s[0] && s[1] && sscanf(s, "%2x", &v) == 1) { out[n++] = (uint8_t)v; s += 2; }
    return n;
}

/* Reads the line for the target (hex of its UTF-16 name); copies all other lines to rest when given. */
static int find_line(const WCHAR *target, char *found, size_t n, FILE *rest)
{
    char path[4096], key[8192], line[65536];
    FILE *f, *k;
    int hit = 0;
    k = fmemopen(key, sizeof key, "w");
    put_hex(k, (const uint8_t *)target, wlen(target) * sizeof(WCHAR));
    fputc('\t', k);
    fclose(k);
    store_path(path, sizeof path);
    if (!(f = fopen(path, "r"))) return 0;
    while (fgets(line, sizeof line, f)) {
        if (!hit && strncmp(line, key, strlen(key)) == 0) {
            hit = 1;
            if (found) snprintf(found, n, "%s", line + strlen(key));
        } else if (rest) {
            fputs(line, rest);
        }
    }
    fclose(f);
    return hit;
}

int CredReadW(const WCHAR *target, DWORD type, DWORD flags, CREDENTIALW **credential)
{
    static char line[65536];
    uint8_t user[32768], blob[32768];
    size_t ulen, blen;
    char *tab;
    (void)flags;
    if (!find_line(target, line, sizeof line, NULL) || !(tab = strchr(line, '\t'))) {
        errno = ERROR_NOT_FOUND;
        return 0;
    }
    *tab = 0;
    ulen = get_hex(line, user);
    blen = get_hex(tab + 1, blob);
    CREDENTIALW *c = calloc(1, sizeof *c);
    c->Type = type;
    c->TargetName = wdup(target, wlen(target));
    c->UserName = wdup((WCHAR *)user, ulen / sizeof(WCHAR));
    c->CredentialBlobSize = (DWORD)blen;
    c->CredentialBlob = malloc(blen ? blen : 1);
    memcpy(c->CredentialBlob, blob, blen);
    *credential = c;
    return 1;
}

static int rewrite(const WCHAR *target, const CREDENTIALW *add)
{
    char path[4096], tmp[4200];
    FILE *out;
    int hit;
    store_path(path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.new", path);
    if (!(out = fopen(tmp, "w"))) return -1;
    hit = find_line(target, NULL, 0, out);
    if (add) {
        put_hex(out, (const uint8_t *)add->TargetName, wlen(add->TargetName) * sizeof(WCHAR));
        fputc('\t', out);
        put_hex(out, (const uint8_t *)add->UserName, wlen(add->UserName) * sizeof(WCHAR));
        fputc('\t', out);
        put_hex(out, add->CredentialBlob, add->CredentialBlobSize);
        fputc('\n', out);
    }
    fclose(out);
    rename(tmp, path);
    return hit;
}

int CredWriteW(const CREDENTIALW *credential, DWORD flags)
{
    (void)flags;
    return rewrite(credential->TargetName, credential) >= 0;
}

int CredDeleteW(const WCHAR *target, DWORD type, DWORD flags)
{
    (void)type; (void)flags;
    if (rewrite(target, NULL) <= 0) {
        errno = ERROR_NOT_FOUND;
        return 0;
    }
    return 1;
}

void CredFree(void *buffer)
{
    CREDENTIALW *c = buffer;
    if (!c) return;
    free(c->TargetName);
    free(c->UserName);
    free(c->CredentialBlob);
    free(c);
}
