/* Stand-in for the native functions that the interop library's DOCX jobs call and Linux lacks:
 * the Win32 file functions (kernel32) and the imaging kernel's memory and save functions.
 * Built with gcc by interop/Interop.csproj and mapped to those library names by
 * interop/Interop.dll.config (Mono's dllmap). Strings are UTF-16, as on Windows. L_SaveBitmap
 * writes a real JPEG through libjpeg from the stand-in bitmap of stubs/interop/ImagingKernel.cs.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <jpeglib.h>

#define MAX_PATH 260
#define FILE_JPEG 10
#define SUCCESS 1
#define ERROR_INV_PARAMETER -13
#define ERROR_FILE_FORMAT -9
#define ERROR_FILE_WRITE -2

typedef uint16_t WCHAR;

/* Same layout as _BITMAPHANDLE in stubs/interop/ImagingKernel.cs. */
typedef struct {
    unsigned int uStructSize;
    int Width;
    int Height;
    int BitsPerPixel;
    int BytesPerLine;
    unsigned char *Data;
} BITMAPHANDLE;

static void to_utf8(const WCHAR *in, char *out, size_t size)
{
    size_t n = 0;
    while (*in && n + 4 < size) {
        uint32_t c = *in++;
        if (c >= 0xD800 && c < 0xDC00 && *in >= 0xDC00 && *in < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*in++ - 0xDC00);
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | c >> 6);
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | c >> 12);
            out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | c >> 18);
            out[n++] = (char)(0x80 | (c >> 12 & 0x3F));
            out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
}

/* Returns 0 when the text does not fit in size units. */
static int from_utf8(const char *in, WCHAR *out, size_t size)
{
    const unsigned char *s = (const unsigned char *)in;
    size_t n = 0;
    while (*s) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- > 0 && (*s & 0xC0) == 0x80)
            c = c << 6 | (*s++ & 0x3F);
        if (n + 3 > size)
            return 0;
        if (c >= 0x10000) {
            out[n++] = (WCHAR)(0xD800 + ((c - 0x10000) >> 10));
            out[n++] = (WCHAR)(0xDC00 + ((c - 0x10000) & 0x3FF));
        } else {
            out[n++] = (WCHAR)c;
        }
    }
    out[n] = 0;
    return 1;
}

void *L_MemoryCopy(void *dest, const void *src, unsigned int count)
{
    return memcpy(dest, src, count);
}

void L_MemorySet(void *dest, int c, unsigned int count)
{
    memset(dest, c, count);
}

/* Saves a 24-bit bitmap as a JPEG. qFactor is the kernel's compression factor, 2 (best) to 255
 * (smallest), mapped onto libjpeg's quality 100 to 1; 0 or less takes 2. */
int L_SaveBitmap(const WCHAR *fileName, BITMAPHANDLE *bitmap, int format, int bitsPerPixel, int qFactor, void *options)
{
    char path[4 * MAX_PATH];
    struct jpeg_compress_struct jpeg;
    struct jpeg_error_mgr error;
    unsigned char *row;
    FILE *file;
    int y, x;

    (void)bitsPerPixel;
    (void)options;
    if (fileName == NULL || bitmap == NULL || bitmap->Data == NULL || bitmap->Width <= 0 || bitmap->Height <= 0
        || bitmap->BitsPerPixel != 24)
        return ERROR_INV_PARAMETER;
    if (format != FILE_JPEG)
        return ERROR_FILE_FORMAT;
    to_utf8(fileName, path, sizeof path);
    file = fopen(path, "wb");
    if (file == NULL)
        return ERROR_FILE_WRITE;
    row = malloc(3 * (size_t)bitmap->Width);

    jpeg.err = jpeg_std_error(&error);
    jpeg_create_compress(&jpeg);
    jpeg_stdio_dest(&jpeg, file);
    jpeg.image_width = (JDIMENSION)bitmap->Width;
    jpeg.image_height = (JDIMENSION)bitmap->Height;
    jpeg.input_components = 3;
    jpeg.in_color_space = JCS_RGB;
    jpeg_set_defaults(&jpeg);
    if (qFactor <= 0)
        qFactor = 2;
    jpeg_set_quality(&jpeg, qFactor >= 255 ? 1 : 100 - (qFactor - 2) * 99 / 253, TRUE);
    jpeg_start_compress(&jpeg, TRUE);
    for (y = 0; y < bitmap->Height; y++) {
        const unsigned char *source = bitmap->Data + (size_t)y * bitmap->BytesPerLine;
        JSAMPROW rows[1] = { row };
        for (x = 0; x < bitmap->Width; x++) {
            row[3 * x] = source[3 * x + 2];
            row[3 * x + 1] = source[3 * x + 1];
            row[3 * x + 2] = source[3 * x];
        }
        jpeg_write_scanlines(&jpeg, rows, 1);
    }
    jpeg_finish_compress(&jpeg);
    jpeg_destroy_compress(&jpeg);
    free(row);
    return fclose(file) == 0 ? SUCCESS : ERROR_FILE_WRITE;
}

/* As on Windows: <path><up to 3 prefix characters><hex number>.tmp. With unique 0 the number is
 * chosen and the file created empty; otherwise only the name is made. Returns the number, 0 on
 * failure. tempFileName takes MAX_PATH units. */
unsigned int GetTempFileNameW(const WCHAR *path, const WCHAR *prefix, unsigned int unique, WCHAR *tempFileName)
{
    char folder[4 * MAX_PATH], name[4 * MAX_PATH + 16], start[4] = { 0 };
    size_t length;
    unsigned int i, number;

    if (path == NULL || tempFileName == NULL)
        return 0;
    to_utf8(path, folder, sizeof folder);
    length = strlen(folder);
    for (i = 0; prefix != NULL && i < 3 && prefix[i] != 0 && prefix[i] < 0x80; i++)
        start[i] = (char)prefix[i];
    for (i = 0; i < 0x10000; i++) {
        number = unique != 0 ? unique : ((unsigned int)getpid() + (unsigned int)time(NULL) + i) & 0xFFFF;
        if (number == 0)
            continue;
        snprintf(name, sizeof name, "%s%s%s%X.tmp", folder,
                 length > 0 && (folder[length - 1] == '/' || folder[length - 1] == '\\') ? "" : "/", start, number);
        if (unique == 0) {
            int fd = open(name, O_CREAT | O_EXCL | O_WRONLY, 0600);
            if (fd < 0) {
                if (errno == EEXIST)
                    continue;
                return 0;
            }
            close(fd);
        }
        return from_utf8(name, tempFileName, MAX_PATH) ? number : 0;
    }
    return 0;
}

int DeleteFileW(const WCHAR *fileName)
{
    char path[4 * MAX_PATH];

    if (fileName == NULL)
        return 0;
    to_utf8(fileName, path, sizeof path);
    return unlink(path) == 0;
}
