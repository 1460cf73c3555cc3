/* Stand-in for the native 7z plugin that CSUpDataGame calls ([DllImport("7z")] Decompress): unpacks a zip
 * archive (stored or deflated entries, read with zlib) into destDir and returns 0; non-zero when it cannot.
 * Each file it writes is named on a line of logFile. The build makes lib7z.so beside the Player with cc. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <zlib.h>

static unsigned rd16(const unsigned char *p) { return p[0] | p[1] << 8; }
static unsigned long rd32(const unsigned char *p) { return rd16(p) | (unsigned long)rd16(p + 2) << 16; }

/* destDir comes as UTF-16 (LPWStr): to UTF-8 */
static void utf16_to_utf8(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    for (; *in && n + 4 < size; in++)
    {
        unsigned long c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++in - 0xDC00);
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | c >> 6; out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | c >> 12; out[n++] = 0x80 | (c >> 6 & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | c >> 18; out[n++] = 0x80 | (c >> 12 & 0x3F); out[n++] = 0x80 | (c >> 6 & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

/* makes the folders of path (all but its last part) */
static void make_dirs(char *path)
{
    for (char *p = path + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(path, 0755); *p = '/'; }
}

static int inflate_raw(const unsigned char *in, unsigned long inSize, unsigned char *out, unsigned long outSize)
{
    z_stream z;
    memset(&z, 0, sizeof z);
    if (inflateInit2(&z, -MAX_WBITS) != Z_OK) return -1;
    z.next_in = (unsigned char *)in; z.avail_in = inSize;
    z.next_out = out; z.avail_out = outSize;
    int rc = inflate(&z, Z_FINISH);
    inflateEnd(&z);
    return rc == Z_STREAM_END && z.total_out == outSize ? 0 : -1;
}

int Decompress(const char *zipFile, const uint16_t *destDirW, const char *logFile)
{
    char destDir[4096];
    utf16_to_utf8(destDirW, destDir, sizeof destDir);
    FILE *f = fopen(zipFile, "rb");
    if (!f) return 1;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    unsigned char *zip = malloc(size > 0 ? size : 1);
    fseek(f, 0, SEEK_SET);
    if (!zip || fread(zip, 1, size, f) != (size_t)size) { fclose(f); free(zip); return 2; }
    fclose(f);
    FILE *log = logFile && *logFile ? fopen(logFile, "w") : NULL;

    /* the end of central directory record: last 22 bytes, or before a comment */
    long eocd = -1;
    for (long i = size - 22; i >= 0 && i >= size - 22 - 65535; i--)
        if (rd32(zip + i) == 0x06054b50) { eocd = i; break; }
    int rc = eocd < 0 ? 3 : 0;
    unsigned long count = eocd < 0 ? 0 : rd16(zip + eocd + 10), at = eocd < 0 ? 0 : rd32(zip + eocd + 16);
    for (unsigned long k = 0; k < count && rc == 0; k++)
    {
        const unsigned char *c = zip + at;
        if (at + 46 > (unsigned long)size || rd32(c) != 0x02014b50) { rc = 4; break; }
        unsigned method = rd16(c + 10), nameLen = rd16(c + 28);
        unsigned long packed = rd32(c + 20), unpacked = rd32(c + 24), local = rd32(c + 42);
        at += 46 + nameLen + rd16(c + 30) + rd16(c + 32);
        char name[1024];
        if (nameLen >= sizeof name) { rc = 5; break; }
        memcpy(name, c + 46, nameLen);
        name[nameLen] = 0;
        if (name[0] == '/' || strstr(name, "..")) { rc = 5; break; } /* stays inside destDir */

        char out[8192];
        snprintf(out, sizeof out, "%s/%s", destDir, name);
        make_dirs(out);
        if (nameLen > 0 && name[nameLen - 1] == '/') continue; /* a folder */

        const unsigned char *l = zip + local;
        unsigned long data = local + 30 + rd16(l + 26) + rd16(l + 28);
        if (rd32(l) != 0x04034b50 || data + packed > (unsigned long)size) { rc = 6; break; }
        unsigned char *buf = malloc(unpacked ? unpacked : 1);
        if (method == 0 && packed == unpacked) memcpy(buf, zip + data, unpacked);
        else if (method != 8 || inflate_raw(zip + data, packed, buf, unpacked) != 0) { free(buf); rc = 7; break; }
        FILE *o = fopen(out, "wb");
        if (!o || fwrite(buf, 1, unpacked, o) != unpacked) rc = 8;
        if (o) fclose(o);
        free(buf);
        if (log && rc == 0) fprintf(log, "%s\n", name);
    }
    if (log) fclose(log);
    free(zip);
    return rc;
}
