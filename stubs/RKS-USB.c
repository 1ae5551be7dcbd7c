/* Stand-in for the RKS-USB adapter's driver RKS-USB.dll: the adapter is the file RKS_USB_DEVICE names (README). */
#include <stdio.h>
#include <stdlib.h>

typedef struct
{
    unsigned short cType;
    int iTimeStamp;
    unsigned dwID; /* sErr.cError: its low 2 bytes */
    unsigned char byDLC, byData[8];
} can_msg_t;

static FILE *dev;
static char version[64], serial[64];
static unsigned ub, busOpen;

int RKSInitialize(void)
{
    char *name = getenv("RKS_USB_DEVICE");
    return name && (dev = fopen(name, "r")) && fscanf(dev, "%63s %63s %u", version, serial, &ub) == 3;
}
int RKSSetTimeouts(int read, int write) { return 1; }
int RKSGetVersion(char *p, int size) { return snprintf(p, size, "%s", version) > 0; }
int RKSGetSerial(char *p, int size) { return snprintf(p, size, "%s", serial) > 0; }
int RKSCANGetUb(unsigned *mV) { *mV = ub; return 1; }
int RKSCANOpen(unsigned bitrate) { return busOpen = bitrate > 0 && bitrate <= 1000000; }
int RKSCANClose(void) { busOpen = 0; return 1; }
int RKSFree(void) { return !fclose(dev); }

int RKSCANRx(can_msg_t *m)
{
    int i = 0;
    if (!busOpen || fscanf(dev, "%hu %d %x %hhu", &m->cType, &m->iTimeStamp, &m->dwID, &m->byDLC) != 4)
        return 0;
    while (i < m->byDLC && fscanf(dev, "%hhx", &m->byData[i]) == 1)
        i++;
    return 1;
}
