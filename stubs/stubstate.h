/* Shared helpers of the stand-ins in stubs/ (not a DLL of its own): the key=value state file
 * named by COMMUTIL_STUB_STATE, Windows path conversion, ini reading and program start. */
#ifndef STUBSTATE_H
#define STUBSTATE_H

#include <stddef.h>

#define EXPORT __attribute__((visibility("default")))

/* Copies the value of key into out; 0 when the file or the key is missing or it does not fit. */
int state_get(const char *key, char *out, size_t outsz);
/* Reads a decimal or 0x-hex unsigned value; 0 when missing or not a number. */
int state_get_uint(const char *key, unsigned *value);
/* Writes key=value back, replacing the key's line or adding one; 0 when the file is missing. */
int state_set(const char *key, const char *value);
int state_set_uint(const char *key, unsigned value);
/* True when key holds a nonzero number. */
int state_flag(const char *key);

/* Copies a Windows path with each '\' turned into '/'. */
void win_path(const char *in, char *out, size_t outsz);
/* Reads [section] key from an ini file (names compared case-insensitively); 0 when missing. */
int ini_read(const char *file, const char *section, const char *key, char *out, size_t outsz);
/* Starts file in dir with args split on blanks (double quotes group); waits when wait is set and
 * stores the exit code. 0 when the program cannot be started or dir is not a folder. */
int run_program(const char *file, const char *dir, const char *args, int wait, long long *exitcode);

#endif
