/* Stand-in for casmcard.dll, the reader library that CV2200Library imports, and for its reader: a
   simulated reader, "CASTLES EZ710BU_CL 0", holding one MIFARE 1K card. Only the calls CardLibrary
   makes are here; they answer with winscard result codes. */
#include "mifare_card.h"

#define SCARD_S_SUCCESS 0x00000000u
#define SCARD_E_INVALID_HANDLE 0x80100003u
#define SCARD_E_INVALID_PARAMETER 0x80100004u
#define SCARD_E_UNKNOWN_READER 0x80100009u
#define SCARD_W_SECURITY_VIOLATION 0x8010006Au

static const unsigned char uid[4] = { 0x04, 0xC2, 0x19, 0x77 };
static unsigned int context = 0;
static unsigned int card = 0;

__attribute__((constructor)) static void load(void)
{
    card_init(uid);
}

unsigned int CasEstablishContext(unsigned int scope, unsigned int reserved1, unsigned int reserved2, unsigned int *phContext)
{
    context = 1;
    *phContext = context;
    return SCARD_S_SUCCESS;
}

unsigned int CasReleaseContext(unsigned int hContext)
{
    if (context == 0 || hContext != context)
        return SCARD_E_INVALID_HANDLE;
    context = 0;
    card = 0;
    return SCARD_S_SUCCESS;
}

unsigned int CasConnectA(unsigned int hContext, const char *reader, unsigned int shareMode, unsigned int protocols,
                         unsigned int *phCard, unsigned int *pProtocol)
{
    if (context == 0 || hContext != context)
        return SCARD_E_INVALID_HANDLE;
    if (strcmp(reader, "CASTLES EZ710BU_CL 0") != 0)
        return SCARD_E_UNKNOWN_READER;
    card = 1;
    *phCard = card;
    *pProtocol = 2;
    return SCARD_S_SUCCESS;
}

unsigned int CasDisconnect(unsigned int hCard, unsigned int disposition)
{
    if (card == 0 || hCard != card)
        return SCARD_E_INVALID_HANDLE;
    card = 0;
    return SCARD_S_SUCCESS;
}

unsigned int CasCLGetSN(unsigned int hCard, unsigned char *sn, unsigned int size, unsigned int *len)
{
    if (card == 0 || hCard != card)
        return SCARD_E_INVALID_HANDLE;
    if (size < 4)
        return SCARD_E_INVALID_PARAMETER;
    memcpy(sn, card_uid, 4);
    *len = 4;
    return SCARD_S_SUCCESS;
}

/* Key type 0x60 is key A, 0x61 key B. */
unsigned int CasMifareAuth(unsigned int hCard, unsigned char keyType, unsigned char block, const unsigned char *key,
                           const unsigned char *sn)
{
    if (card == 0 || hCard != card)
        return SCARD_E_INVALID_HANDLE;
    return card_authenticate(block, key, keyType == 0x61) ? SCARD_S_SUCCESS : SCARD_W_SECURITY_VIOLATION;
}

unsigned int CasMifareReadBlock(unsigned int hCard, unsigned char block, unsigned char *buffer)
{
    if (card == 0 || hCard != card)
        return SCARD_E_INVALID_HANDLE;
    return card_read(block, buffer) ? SCARD_S_SUCCESS : SCARD_W_SECURITY_VIOLATION;
}

unsigned int CasMifareWriteBlock(unsigned int hCard, unsigned char block, const unsigned char *buffer)
{
    if (card == 0 || hCard != card)
        return SCARD_E_INVALID_HANDLE;
    return card_write(block, buffer) ? SCARD_S_SUCCESS : SCARD_W_SECURITY_VIOLATION;
}
