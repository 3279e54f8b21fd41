/* Stand-in, not Qualcomm code: the simulated debug board that the stand-ins for TestEngine.dll,
 * TestFlash.dll and nvscmd.exe share. It is one text file, named by $QCC_BOARD (default
 * board.txt in the working directory), of lines "word rest":
 *   port USBDBG(100)       a debug port on the board (DBG or TRB after the first character)
 *   chip QCC5141           the chip that identifychip reports
 *   version 3.3.12.4       the TestEngine library version
 *   item app:DeviceName "x"   an item of the chip's config store, with its value
 *   flash @000000 1234     one line of the chip's flash
 * Lines starting with '#' are kept as they are. */
#ifndef BOARD_H
#define BOARD_H

#define BOARD_LINES 8192
#define BOARD_LEN 256

typedef struct
{
    int n;
    char line[BOARD_LINES][BOARD_LEN];
} board_t;

int board_load(board_t *b);
int board_save(const board_t *b);
/* The rest of the first line "word key rest" (key NULL: "word rest"), or NULL. */
const char *board_get(const board_t *b, const char *word, const char *key);
/* Replaces the line "word key ..."; 0 when there is none. */
int board_set(board_t *b, const char *word, const char *key, const char *value);
/* Appends the line "word value"; 0 when the board is full. */
int board_add(board_t *b, const char *word, const char *value);
void board_drop(board_t *b, const char *word);
/* kind "DBG" or "TRB"; the number is the port name's digits. */
int board_has_port(const board_t *b, const char *kind, int num);

#endif
