/* Stand-in, not Qualcomm code: libTestFlash.so, which Mono loads for DllImport("TestFlash.dll").
 * It programs the flash of the simulated board of board.h: flReadProgramFiles loads an .xuv file
 * (lines "@address data" in hex), flProgramSpawn writes it into the board's flash lines and
 * flGetProgress then climbs to 100. Only the calls that QCC_Tool makes are here. */
#include <stdio.h>
#include <string.h>
#include "board.h"

#define TFL_OK 0
#define TFL_ERROR 1

static board_t board, image;
static int opened, spawned, progress, last_error;

static int result(int ok)
{
    last_error = ok ? TFL_OK : TFL_ERROR;
    return last_error;
}

/* transport 3 is TRB, 4 is USB-DBG. */
int flOpen(int port, int xtal, int delays, int transport)
{
    const char *kind = transport == 3 ? "TRB" : transport == 4 ? "DBG" : NULL;
    opened = kind && board_load(&board) && board_has_port(&board, kind, port);
    spawned = 0;
    return result(opened);
}

static int xuv_line(const char *line)
{
    unsigned int address, data;
    char rest;
    return sscanf(line, "@%x %x %c", &address, &data, &rest) == 2;
}

int flReadProgramFiles(const char *filename)
{
    FILE *f = fopen(filename, "r");
    char line[BOARD_LEN];
    int ok = f != NULL;
    image.n = 0;
    while (ok && fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        if (line[strspn(line, " \t")] == 0)
            continue;
        ok = xuv_line(line) && board_add(&image, "flash", line);
    }
    if (f)
        fclose(f);
    if (!ok)
        image.n = 0;
    return result(image.n > 0);
}

int flSetFlashType(int flashType)
{
    return result(opened);
}

int flSetSubsysBank(unsigned short subsys, unsigned short bank)
{
    return result(opened);
}

int flSetSubsysChipSel(unsigned short subsys, unsigned short chipSel)
{
    return result(opened);
}

int flProgramSpawn(void)
{
    int ok = opened && image.n > 0 && board_load(&board);
    board_drop(&board, "flash");
    for (int i = 0; ok && i < image.n; i++)
        ok = board_add(&board, "flash", image.line[i] + strlen("flash "));
    spawned = ok && board_save(&board);
    progress = 0;
    return result(spawned);
}

int flGetProgress(void)
{
    if (spawned && progress < 100)
        progress += 50;
    return spawned ? progress : 100;
}

int flGetLastError(void)
{
    return last_error;
}

void flClose(void)
{
    opened = spawned = 0;
}
