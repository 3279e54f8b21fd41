/* Stand-in, not Qualcomm code: reads and writes the simulated board file (see board.h). */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "board.h"

static const char *board_path(void)
{
    const char *p = getenv("QCC_BOARD");
    return p && *p ? p : "board.txt";
}

int board_load(board_t *b)
{
    FILE *f = fopen(board_path(), "r");
    b->n = 0;
    if (!f)
        return 0;
    while (b->n < BOARD_LINES && fgets(b->line[b->n], BOARD_LEN, f))
    {
        b->line[b->n][strcspn(b->line[b->n], "\r\n")] = 0;
        b->n++;
    }
    fclose(f);
    return 1;
}

int board_save(const board_t *b)
{
    FILE *f = fopen(board_path(), "w");
    if (!f)
        return 0;
    for (int i = 0; i < b->n; i++)
        fprintf(f, "%s\n", b->line[i]);
    return fclose(f) == 0;
}

/* Where the value starts when line is "word key value", else NULL. */
static const char *match(const char *line, const char *word, const char *key)
{
    size_t w = strlen(word);
    if (strncmp(line, word, w) != 0 || line[w] != ' ')
        return NULL;
    line += w + 1;
    if (key)
    {
        size_t k = strlen(key);
        if (strncmp(line, key, k) != 0 || (line[k] != ' ' && line[k] != 0))
            return NULL;
        line += k;
        if (*line)
            line++;
    }
    return line;
}

const char *board_get(const board_t *b, const char *word, const char *key)
{
    for (int i = 0; i < b->n; i++)
    {
        const char *v = match(b->line[i], word, key);
        if (v)
            return v;
    }
    return NULL;
}

int board_set(board_t *b, const char *word, const char *key, const char *value)
{
    for (int i = 0; i < b->n; i++)
        if (match(b->line[i], word, key))
        {
            snprintf(b->line[i], BOARD_LEN, "%s %s %s", word, key, value);
            return 1;
        }
    return 0;
}

int board_add(board_t *b, const char *word, const char *value)
{
    if (b->n == BOARD_LINES)
        return 0;
    snprintf(b->line[b->n++], BOARD_LEN, "%s %s", word, value);
    return 1;
}

void board_drop(board_t *b, const char *word)
{
    int k = 0;
    for (int i = 0; i < b->n; i++)
        if (!match(b->line[i], word, NULL))
            memmove(b->line[k++], b->line[i], BOARD_LEN);
    b->n = k;
}

int board_has_port(const board_t *b, const char *kind, int num)
{
    for (int i = 0; i < b->n; i++)
    {
        const char *name = match(b->line[i], "port", NULL);
        const char *at = name ? strstr(name, kind) : NULL;
        if (!at || at == name)
            continue;
        int n = 0, digits = 0;
        for (const char *c = name; *c; c++)
            if (isdigit((unsigned char)*c))
            {
                n = n * 10 + (*c - '0');
                digits = 1;
            }
        if (digits && n == num)
            return 1;
    }
    return 0;
}
