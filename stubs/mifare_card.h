/* Stand-in, not a real card: the one MIFARE Classic 1K card that each simulated C reader in this
   folder holds, kept in memory (16 sectors x 4 blocks x 16 bytes). Every library that includes this
   file has a card of its own. */
#include <string.h>

static unsigned char card_blocks[64][16];
static unsigned char card_uid[4];
static int card_sector_auth = -1;

/* Called once, when the library is loaded. Trailers start as key A FF..FF, access bytes FF 07 80 69, key B FF..FF. */
static void card_init(const unsigned char uid[4])
{
    static const unsigned char trailer[16] = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07,
                                               0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
    int b;
    for (b = 3; b < 64; b += 4)
        memcpy(card_blocks[b], trailer, 16);
    memcpy(card_uid, uid, 4);
    memcpy(card_blocks[0], uid, 4);
    card_blocks[0][4] = uid[0] ^ uid[1] ^ uid[2] ^ uid[3];
    card_blocks[0][5] = 0x08;
    card_blocks[0][6] = 0x04;
}

/* Checks the key against key A (or key B) of the block's sector trailer; on success that sector
   may be read and written until the next authentication. */
static int card_authenticate(int block, const unsigned char *key, int key_b)
{
    card_sector_auth = -1;
    if (block < 0 || block >= 64 || key == NULL)
        return 0;
    if (memcmp(card_blocks[block / 4 * 4 + 3] + (key_b ? 10 : 0), key, 6) != 0)
        return 0;
    card_sector_auth = block / 4;
    return 1;
}

/* Key A reads as zeros. */
static int card_read(int block, unsigned char *out)
{
    if (block < 0 || block >= 64 || block / 4 != card_sector_auth)
        return 0;
    memcpy(out, card_blocks[block], 16);
    if (block % 4 == 3)
        memset(out, 0, 6);
    return 1;
}

/* Block 0 is read-only, and so is a data block whose access bits C1 C2 C3 in the trailer are not
   0 0 0 (the one access condition simulated); writing a trailer changes the sector's keys. */
static int card_write(int block, const unsigned char *in)
{
    const unsigned char *trailer;
    int b = block % 4;
    if (block <= 0 || block >= 64 || block / 4 != card_sector_auth)
        return 0;
    trailer = card_blocks[block / 4 * 4 + 3];
    if (b != 3 && ((trailer[7] >> (4 + b) | trailer[8] >> b | trailer[8] >> (4 + b)) & 1))
        return 0;
    memcpy(card_blocks[block], in, 16);
    return 1;
}
