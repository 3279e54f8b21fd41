/* Stand-in, not Qualcomm code: nvscmd.exe, a native program under the name that QCC_Tool starts.
 * It answers "<-usbdbg|-trb> N identifychip" with the chip of the simulated board of board.h, and
 * "<-usbdbg|-trb> N erase ..." by emptying the board's flash. A port that is not on the board
 * gets an error and no Success. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "board.h"

static board_t board;

int main(int argc, char **argv)
{
    const char *kind = NULL;
    if (argc >= 4)
        kind = strcmp(argv[1], "-usbdbg") == 0 ? "DBG" : strcmp(argv[1], "-trb") == 0 ? "TRB" : NULL;
    if (!kind)
    {
        printf("Usage: nvscmd <-usbdbg|-trb> <port> <identifychip|erase ...>\n");
        return 1;
    }
    if (!board_load(&board) || !board_has_port(&board, kind, atoi(argv[2])))
    {
        printf("Error: no device on port %s %s\n", argv[1], argv[2]);
        return 1;
    }
    if (strcmp(argv[3], "identifychip") == 0)
    {
        const char *chip = board_get(&board, "chip", NULL);
        printf("Name: %s\nSuccess\n", chip ? chip : "");
        return 0;
    }
    if (strcmp(argv[3], "erase") == 0)
    {
        board_drop(&board, "flash");
        if (board_save(&board))
        {
            printf("Success\n");
            return 0;
        }
        printf("Error: erase failed\n");
        return 1;
    }
    printf("Error: unknown command %s\n", argv[3]);
    return 1;
}
