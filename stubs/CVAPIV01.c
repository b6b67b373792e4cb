/* Stand-in for CVAPIV01.dll, the reader library that CV6600Library imports, and for its USB reader:
   a simulated reader holding one MIFARE 1K card. Only the calls CardLibrary makes are here; they
   answer with the library's LG_ codes (0 done, 0x20 wrong key). */
#include "mifare_card.h"

#define LG_OK 0x00
#define LG_PARA_ERR 0x01
#define LG_MF_AUTHERR 0x20

static const unsigned char uid[4] = { 0x04, 0x6D, 0xA8, 0x35 };
/* The key stored for each sector, tried as key A. */
static unsigned char keys[16][6];

__attribute__((constructor)) static void load(void)
{
    card_init(uid);
}

short CV_SetCommunicationType(unsigned char type)
{
    return LG_OK;
}

/* The number of USB ports found and opened: the one of the simulated reader. */
int SearchAndOpenUSBPorts(void)
{
    return 1;
}

int CloseComm(void)
{
    return LG_OK;
}

int MF_StoreKeyToEE(int address, unsigned char keyAB, unsigned char sector, const unsigned char *key)
{
    if (sector >= 16)
        return LG_PARA_ERR;
    memcpy(keys[sector], key, 6);
    return LG_OK;
}

int MF_HLRequest(int address, unsigned char mode, unsigned char *length, unsigned char *id)
{
    memcpy(id, card_uid, 4);
    length[0] = 4;
    return LG_OK;
}

/* Authenticates every sector the blocks cross with its stored key, then reads or writes them. */
static int hl_transfer(unsigned char first, unsigned char count, unsigned char *buffer, int write)
{
    int b;
    if (first + count > 64)
        return LG_PARA_ERR;
    for (b = first; b < first + count; b++)
    {
        if ((b == first || b % 4 == 0) && !card_authenticate(b, keys[b / 4], 0))
            return LG_MF_AUTHERR;
        if (!(write ? card_write(b, buffer + 16 * (b - first)) : card_read(b, buffer + 16 * (b - first))))
            return LG_PARA_ERR;
    }
    return LG_OK;
}

int MF_HLRead(int address, unsigned char mode, unsigned char first, unsigned char count, unsigned char *snr,
              unsigned char *buffer)
{
    return hl_transfer(first, count, buffer, 0);
}

int MF_HLWrite(int address, unsigned char mode, unsigned char first, unsigned char count, unsigned char *snr,
               unsigned char *buffer)
{
    return hl_transfer(first, count, buffer, 1);
}

