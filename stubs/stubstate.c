/* Shared helpers of the stand-ins in stubs/ (not a DLL of its own): the key=value state file
 * named by COMMUTIL_STUB_STATE, Windows path conversion, ini reading and program start. Each
 * stand-in is built from its own file and this one; the state is read again on every call. */
#define _GNU_SOURCE
#include "stubstate.h"

#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

static void trim_end(char *s)
{
    size_t n = strlen(s);
    while (n > 0 && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ' || s[n - 1] == '\t')) s[--n] = '\0';
}

static char *skip_blanks(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    return s;
}

static int copy_out(const char *value, char *out, size_t outsz)
{
    if (strlen(value) >= outsz) return 0;
    strcpy(out, value);
    return 1;
}

int state_get(const char *key, char *out, size_t outsz)
{
    const char *path = getenv("COMMUTIL_STUB_STATE");
    FILE *f = path ? fopen(path, "r") : NULL;
    char *line = NULL;
    size_t cap = 0, keylen = strlen(key);
    int found = 0;
    if (!f) return 0;
    while (!found && getline(&line, &cap, f) != -1) {
        trim_end(line);
        if (strncmp(line, key, keylen) == 0 && line[keylen] == '=') found = copy_out(line + keylen + 1, out, outsz);
    }
    free(line);
    fclose(f);
    return found;
}

int state_get_uint(const char *key, unsigned *value)
{
    char text[64], *end;
    unsigned long v;
    if (!state_get(key, text, sizeof text) || text[0] == '\0') return 0;
    v = strtoul(text, &end, 0);
    if (*end != '\0') return 0;
    *value = (unsigned)v;
    return 1;
}

int state_flag(const char *key)
{
    unsigned v = 0;
    return state_get_uint(key, &v) && v != 0;
}

int state_set(const char *key, const char *value)
{
    const char *path = getenv("COMMUTIL_STUB_STATE");
    FILE *f = path ? fopen(path, "r") : NULL;
    char *text = NULL, *line = NULL;
    size_t textlen = 0, cap = 0, keylen = strlen(key);
    FILE *mem;
    int replaced = 0;
    if (!f) return 0;
    mem = open_memstream(&text, &textlen);
    while (getline(&line, &cap, f) != -1) {
        trim_end(line);
        if (strncmp(line, key, keylen) == 0 && line[keylen] == '=') {
            fprintf(mem, "%s=%s\n", key, value);
            replaced = 1;
        } else {
            fprintf(mem, "%s\n", line);
        }
    }
    if (!replaced) fprintf(mem, "%s=%s\n", key, value);
    fclose(mem);
    free(line);
    fclose(f);
    f = fopen(path, "w");
    if (f) {
        fwrite(text, 1, textlen, f);
        fclose(f);
    }
    free(text);
    return f != NULL;
}

int state_set_uint(const char *key, unsigned value)
{
    char text[32];
    snprintf(text, sizeof text, "%u", value);
    return state_set(key, text);
}

void win_path(const char *in, char *out, size_t outsz)
{
    size_t i;
    for (i = 0; in[i] != '\0' && i + 1 < outsz; i++) out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

int ini_read(const char *file, const char *section, const char *key, char *out, size_t outsz)
{
    char path[4096], *line = NULL, *p, *eq, *end;
    size_t cap = 0;
    int in_section = 0, found = 0;
    FILE *f;
    win_path(file, path, sizeof path);
    f = fopen(path, "r");
    if (!f) return 0;
    while (!found && getline(&line, &cap, f) != -1) {
        trim_end(line);
        p = skip_blanks(line);
        if (*p == '[') {
            end = strchr(p, ']');
            if (end) *end = '\0';
            in_section = strcasecmp(p + 1, section) == 0;
        } else if (in_section && *p != ';' && (eq = strchr(p, '=')) != NULL) {
            *eq = '\0';
            trim_end(p);
            if (strcasecmp(p, key) == 0) {
                p = skip_blanks(eq + 1);
                end = p + strlen(p);
                if (end - p >= 2 && *p == '"' && end[-1] == '"') { end[-1] = '\0'; p++; }
                found = copy_out(p, out, outsz);
            }
        }
    }
    free(line);
    fclose(f);
    return found;
}

int run_program(const char *file, const char *dir, const char *args, int wait, long long *exitcode)
{
    char path[4096], wdir[4096], words[4096], *argv[64], *p = words;
    int argc = 0, status = 0;
    struct stat st;
    pid_t pid;
    win_path(file ? file : "", path, sizeof path);
    win_path(dir ? dir : "", wdir, sizeof wdir);
    snprintf(words, sizeof words, "%s", args ? args : "");
    argv[argc++] = path;
    while (argc < 63) {
        p = skip_blanks(p);
        if (*p == '\0') break;
        if (*p == '"') {
            argv[argc++] = ++p;
            while (*p != '\0' && *p != '"') p++;
        } else {
            argv[argc++] = p;
            while (*p != '\0' && !isspace((unsigned char)*p)) p++;
        }
        if (*p != '\0') *p++ = '\0';
    }
    argv[argc] = NULL;
    if (access(path, X_OK) != 0) return 0;
    if (wdir[0] != '\0' && (stat(wdir, &st) != 0 || !S_ISDIR(st.st_mode))) return 0;
    pid = fork();
    if (pid < 0) return 0;
    if (pid == 0) {
        /* Without a wait the program runs in a grandchild, so no zombie is left behind. */
        if (!wait && fork() != 0) _exit(0);
        if (wdir[0] != '\0' && chdir(wdir) != 0) _exit(127);
        execv(path, argv);
        _exit(127);
    }
    if (waitpid(pid, &status, 0) < 0) return 0;
    if (wait && exitcode) *exitcode = WIFEXITED(status) ? WEXITSTATUS(status) : -1;
    return 1;
}
