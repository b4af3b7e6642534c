/*
 * Stand-in for the two INI functions of Windows' kernel32 that Common.IniFile and
 * Common.IniFileReader call, which Mono on Linux does not have. Built beside the program as
 * libkernel32.so and mapped to kernel32.dll by the program's config file (dllmap).
 *
 * GetPrivateProfileString takes UTF-8 strings (IniFileReader declares CharSet.Auto), and
 * WritePrivateProfileStringW UTF-16 ones (IniFile declares CharSet.Unicode). As on Windows: a
 * backslash in the path is a folder separator; a missing file, section or key gives the default;
 * section and key names match without regard to case; a value comes back without surrounding
 * spaces and quotes, cut to the buffer's size, and the count of characters copied is returned; a
 * write replaces the key's value, or adds the key, the section or the file, and fails in a folder
 * that does not exist. The files are UTF-8.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **lines; size_t count; } Ini;

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

/* Reads the file's lines, without line ends or a byte order mark; returns 0 when it cannot be read. */
static int ini_read(const char *path, Ini *ini)
{
    FILE *f = fopen(path, "rb");
    char *text, *line, *next;
    long size;
    ini->lines = NULL;
    ini->count = 0;
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = calloc(size + 1, 1);
    if (fread(text, 1, size, f) != (size_t)size) size = 0;
    fclose(f);
    text[size] = '\0';
    line = strncmp(text, "\xEF\xBB\xBF", 3) == 0 ? text + 3 : text;
    while (*line) {
        next = strchr(line, '\n');
        if (next) *next = '\0';
        if (*line && line[strlen(line) - 1] == '\r') line[strlen(line) - 1] = '\0';
        ini->lines = realloc(ini->lines, (ini->count + 1) * sizeof(char *));
        ini->lines[ini->count++] = strdup(line);
        if (!next) break;
        line = next + 1;
    }
    free(text);
    return 1;
}

static void ini_free(Ini *ini)
{
    size_t i;
    for (i = 0; i < ini->count; i++) free(ini->lines[i]);
    free(ini->lines);
}

/* Whether a line is a "[section]" line, and whether it names that section (any, when name is NULL). */
static int is_section(const char *line, const char *name)
{
    char *copy = strdup(line), *s = trim(copy), *close;
    int match = -1;
    if (*s == '[' && (close = strchr(s, ']')) != NULL) {
        *close = '\0';
        match = name ? strcasecmp(trim(s + 1), name) == 0 : 1;
    }
    free(copy);
    return match; /* -1: not a section line, 0: another section, 1: this one */
}

/* Index of the key's line inside the section that starts at line 'start', or -1. */
static long find_key(Ini *ini, size_t start, const char *key, size_t *end)
{
    size_t i;
    long found = -1;
    for (i = start + 1; i < ini->count && is_section(ini->lines[i], NULL) < 0; i++) {
        char *copy = strdup(ini->lines[i]), *eq = strchr(copy, '=');
        if (eq && found < 0) {
            *eq = '\0';
            if (strcasecmp(trim(copy), key) == 0) found = (long)i;
        }
        free(copy);
    }
    *end = i;
    return found;
}

static long find_section(Ini *ini, const char *section)
{
    size_t i;
    for (i = 0; i < ini->count; i++)
        if (is_section(ini->lines[i], section) == 1) return (long)i;
    return -1;
}

uint32_t GetPrivateProfileString(const char *app, const char *key, const char *def,
                                 char *buffer, uint32_t size, const char *file)
{
    Ini ini;
    char *path = unix_path(file), *value = strdup(def ? def : ""), *v;
    long section, line;
    size_t end, len;
    if (app && key && ini_read(path, &ini)) {
        section = find_section(&ini, app);
        if (section >= 0 && (line = find_key(&ini, (size_t)section, key, &end)) >= 0) {
            free(value);
            value = strdup(strchr(ini.lines[line], '=') + 1);
        }
        ini_free(&ini);
    }
    free(path);
    v = trim(value);
    len = strlen(v);
    if (len >= 2 && (v[0] == '"' || v[0] == '\'') && v[len - 1] == v[0]) {
        v[len - 1] = '\0';
        v++;
        len -= 2;
    }
    if (size == 0) {
        free(value);
        return 0;
    }
    if (len > size - 1) {
        len = size - 1;
        while (len > 0 && ((unsigned char)v[len] & 0xC0) == 0x80) len--; /* keep whole characters */
    }
    memcpy(buffer, v, len);
    buffer[len] = '\0';
    free(value);
    return (uint32_t)len;
}

static char *utf8(const uint16_t *s)
{
    size_t n = 0, cap = 16;
    char *out = malloc(cap);
    while (s && *s) {
        uint32_t c = *s++;
        if (c >= 0xD800 && c < 0xDC00 && *s >= 0xDC00 && *s < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*s++ - 0xDC00);
        if (n + 5 > cap) out = realloc(out, cap *= 2);
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | c >> 18); out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = '\0';
    return out;
}

static void insert_line(Ini *ini, size_t at, char *line)
{
    ini->lines = realloc(ini->lines, (ini->count + 1) * sizeof(char *));
    memmove(ini->lines + at + 1, ini->lines + at, (ini->count - at) * sizeof(char *));
    ini->lines[at] = line;
    ini->count++;
}

int WritePrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    Ini ini;
    char *section = utf8(app), *name = utf8(key), *text = utf8(value), *raw = utf8(file);
    char *path = unix_path(raw), *entry;
    long start, line;
    size_t end, i;
    int ok = 0;
    FILE *f;
    ini_read(path, &ini);
    entry = malloc(strlen(name) + strlen(text) + 2);
    sprintf(entry, "%s=%s", name, text);
    start = find_section(&ini, section);
    if (start < 0) {
        char *header = malloc(strlen(section) + 3);
        sprintf(header, "[%s]", section);
        insert_line(&ini, ini.count, header);
        insert_line(&ini, ini.count, entry);
    } else if ((line = find_key(&ini, (size_t)start, name, &end)) >= 0) {
        /* The key keeps the spelling it has in the file. */
        size_t keylen = (size_t)(strchr(ini.lines[line], '=') - ini.lines[line]);
        free(entry);
        entry = malloc(keylen + strlen(text) + 2);
        sprintf(entry, "%.*s=%s", (int)keylen, ini.lines[line], text);
        free(ini.lines[line]);
        ini.lines[line] = entry;
    } else {
        while (end > (size_t)start + 1 && strspn(ini.lines[end - 1], " \t") == strlen(ini.lines[end - 1])) end--;
        insert_line(&ini, end, entry);
    }
    if ((f = fopen(path, "wb")) != NULL) {
        for (i = 0; i < ini.count; i++) fprintf(f, "%s\r\n", ini.lines[i]);
        ok = fclose(f) == 0;
    }
    ini_free(&ini);
    free(section); free(name); free(text); free(raw); free(path);
    return ok;
}
