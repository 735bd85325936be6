/*
 * Stands in for the native bootloader library galnozautils.dll that 002 GalnoZaUtils calls
 * (CyBtldr_Program, CyBtldr_Erase, CyBtldr_Verify, CyBtldr_Abort). Built with gcc as
 * libgalnozautils.so into out/bin, where Mono finds it for DllImport("galnozautils.dll").
 * It reads the rows of a .cyacd / .cyacd2 file, sends them as bootloader packets through the
 * connection callbacks it is handed, reads each answer, reports progress per row and returns
 * the codes GalnoZaUtils.GetErrorMessage decodes. File and packet formats: PROTOCOL.md.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    int (*OpenConnection)(void);
    int (*CloseConnection)(void);
    int (*ReadData)(unsigned char *buffer, int size);
    int (*WriteData)(unsigned char *buffer, int size);
    unsigned int MaxTransferSize;
} CyBtldr_CommunicationsData;

typedef void (*CyBtldr_ProgressUpdate)(unsigned char arrayId, unsigned short rowNum);

/* GalnoZaUtils.ReturnCodes */
#define CYRET_SUCCESS           0x00
#define CYRET_ERR_FILE          0x01
#define CYRET_ERR_EOF           0x02
#define CYRET_ERR_LENGTH        0x03
#define CYRET_ERR_DATA          0x04
#define CYRET_ERR_DEVICE        0x06
#define CYRET_ERR_VERSION       0x07
#define CYRET_ERR_CHECKSUM      0x08
#define CYRET_ABORT             0xFF
#define CYRET_ERR_COMM_MASK     0x2000
#define CYRET_ERR_BTLDR_MASK    0x4000

/* Packet framing and commands */
#define SOP             0x01
#define EOP             0x04
#define FRAME_OVERHEAD  7
#define CMD_ENTER       0x01
#define CMD_PROGRAM     0x02
#define CMD_VERIFY      0x03
#define CMD_ERASE       0x04
#define CMD_EXIT        0x05
#define CMD_DATA        0x06

#define KEY_LENGTH              6
#define DEFAULT_TRANSFER_SIZE   64
#define MAX_LINE                8192
#define MAX_PACKET              (MAX_LINE / 2 + 16)

enum action { PROGRAM, ERASE, VERIFY };

typedef struct
{
    unsigned int address;
    unsigned char arrayId;
    unsigned short rowNum;
    int length;
    unsigned char *data;
} row_t;

typedef struct
{
    unsigned int siliconId;
    unsigned char siliconRev;
    int count;
    row_t *rows;
} image_t;

static volatile int g_abort;

static int hex_to_bytes(const char *text, unsigned char *out, int max)
{
    int n = 0;
    unsigned int byte;
    size_t len = strlen(text);
    if (len % 2 != 0)
        return -1;
    for (; *text; text += 2)
    {
        if (n >= max || sscanf(text, "%2x", &byte) != 1)
            return -1;
        out[n++] = (unsigned char)byte;
    }
    return n;
}

static void trim(char *line)
{
    size_t len = strlen(line);
    while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r' || line[len - 1] == ' '))
        line[--len] = '\0';
}

static void free_image(image_t *image)
{
    int i;
    for (i = 0; i < image->count; i++)
        free(image->rows[i].data);
    free(image->rows);
    image->rows = NULL;
    image->count = 0;
}

/* Reads the header and every row of the file; returns a CYRET code. */
static int read_image(const char *file, image_t *image)
{
    char line[MAX_LINE];
    unsigned char bytes[MAX_LINE / 2];
    size_t nameLen = strlen(file);
    int v2 = nameLen > 7 && strcasecmp(file + nameLen - 7, ".cyacd2") == 0;
    int n, i, first = 1, err = CYRET_SUCCESS;
    unsigned char sum;
    FILE *f = fopen(file, "r");

    memset(image, 0, sizeof(*image));
    if (f == NULL)
        return CYRET_ERR_FILE;
    while (err == CYRET_SUCCESS && fgets(line, sizeof(line), f) != NULL)
    {
        trim(line);
        if (line[0] == '\0')
            continue;
        if (first)
        {
            /* .cyacd: silicon id, revision, checksum type; .cyacd2: file version first */
            first = 0;
            n = hex_to_bytes(line, bytes, sizeof(bytes));
            if (n != (v2 ? 7 : 6))
                err = CYRET_ERR_EOF;
            else if (v2 && bytes[0] != 0x01)
                err = CYRET_ERR_VERSION;
            else if (bytes[v2 + 5] != 0x00)
                err = CYRET_ERR_DATA;
            else
            {
                image->siliconId = ((unsigned int)bytes[v2] << 24) | (bytes[v2 + 1] << 16) | (bytes[v2 + 2] << 8) | bytes[v2 + 3];
                image->siliconRev = bytes[v2 + 4];
            }
            continue;
        }
        n = (line[0] == ':') ? hex_to_bytes(line + 1, bytes, sizeof(bytes)) : -1;
        if (n < 6)
        {
            err = CYRET_ERR_EOF;
            break;
        }
        for (sum = 0, i = 0; i < n; i++)
            sum += bytes[i];
        if (sum != 0)
        {
            err = CYRET_ERR_CHECKSUM;
            break;
        }
        image->rows = realloc(image->rows, (image->count + 1) * sizeof(row_t));
        row_t *row = &image->rows[image->count];
        if (v2)
        {
            row->address = ((unsigned int)bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
            row->arrayId = 0;
            row->rowNum = (unsigned short)image->count;
            row->length = n - 5;
            row->data = malloc(row->length);
            memcpy(row->data, bytes + 4, row->length);
        }
        else
        {
            row->arrayId = bytes[0];
            row->rowNum = (unsigned short)((bytes[1] << 8) | bytes[2]);
            row->address = ((unsigned int)row->arrayId << 16) | row->rowNum;
            row->length = (bytes[3] << 8) | bytes[4];
            if (row->length != n - 6)
            {
                err = CYRET_ERR_LENGTH;
                break;
            }
            row->data = malloc(row->length);
            memcpy(row->data, bytes + 5, row->length);
        }
        image->count++;
    }
    fclose(f);
    if (err == CYRET_SUCCESS && first)
        err = CYRET_ERR_EOF;
    if (err != CYRET_SUCCESS)
        free_image(image);
    return err;
}

/* Largest packet the connection carries, as the caller sets it in MaxTransferSize. */
static int transfer_size(const CyBtldr_CommunicationsData *comm)
{
    int size = comm->MaxTransferSize ? (int)comm->MaxTransferSize : DEFAULT_TRANSFER_SIZE;
    return size < MAX_PACKET ? size : MAX_PACKET;
}

static unsigned short packet_checksum(const unsigned char *buf, int size)
{
    unsigned short sum = 0;
    while (size-- > 0)
        sum += *buf++;
    return (unsigned short)(1 + ~sum);
}

/* Sends one command packet, reads its answer and returns a CYRET code. */
static int send_command(CyBtldr_CommunicationsData *comm, unsigned char cmd, const unsigned char *data, int size,
                        unsigned char *rspData, int *rspSize)
{
    unsigned char buf[MAX_PACKET + FRAME_OVERHEAD];
    int maxSize = transfer_size(comm);
    int rc, len;
    unsigned short sum;

    buf[0] = SOP;
    buf[1] = cmd;
    buf[2] = (unsigned char)size;
    buf[3] = (unsigned char)(size >> 8);
    if (size > 0)
        memcpy(buf + 4, data, size);
    sum = packet_checksum(buf, 4 + size);
    buf[4 + size] = (unsigned char)sum;
    buf[5 + size] = (unsigned char)(sum >> 8);
    buf[6 + size] = EOP;
    rc = comm->WriteData(buf, size + FRAME_OVERHEAD);
    if (rc != 0)
        return CYRET_ERR_COMM_MASK | rc;

    memset(buf, 0, maxSize);
    rc = comm->ReadData(buf, maxSize);
    if (rc != 0)
        return CYRET_ERR_COMM_MASK | rc;
    len = buf[2] | (buf[3] << 8);
    if (len + FRAME_OVERHEAD > maxSize)
        return CYRET_ERR_LENGTH;
    if (buf[0] != SOP || buf[6 + len] != EOP)
        return CYRET_ERR_DATA;
    sum = packet_checksum(buf, 4 + len);
    if (buf[4 + len] != (unsigned char)sum || buf[5 + len] != (unsigned char)(sum >> 8))
        return CYRET_ERR_CHECKSUM;
    if (buf[1] != 0)
        return CYRET_ERR_BTLDR_MASK | buf[1];
    if (rspData != NULL)
    {
        memcpy(rspData, buf + 4, len);
        *rspSize = len;
    }
    return CYRET_SUCCESS;
}

static void put_address(unsigned char *out, unsigned int address)
{
    out[0] = (unsigned char)address;
    out[1] = (unsigned char)(address >> 8);
    out[2] = (unsigned char)(address >> 16);
    out[3] = (unsigned char)(address >> 24);
}

/* Sends a row's data with PROGRAM or VERIFY; data that does not fit one packet goes ahead in DATA packets. */
static int send_row(CyBtldr_CommunicationsData *comm, unsigned char cmd, const row_t *row)
{
    unsigned char payload[MAX_PACKET];
    int maxSize = transfer_size(comm);
    int room = maxSize - FRAME_OVERHEAD;
    int offset = 0, chunk, err;

    while (row->length - offset > room - 4)
    {
        chunk = row->length - offset < room ? row->length - offset : room;
        err = send_command(comm, CMD_DATA, row->data + offset, chunk, NULL, NULL);
        if (err != CYRET_SUCCESS)
            return err;
        offset += chunk;
    }
    put_address(payload, row->address);
    memcpy(payload + 4, row->data + offset, row->length - offset);
    return send_command(comm, cmd, payload, 4 + row->length - offset, NULL, NULL);
}

static int run(enum action action, const char *file, const unsigned char *key, CyBtldr_CommunicationsData *comm,
               CyBtldr_ProgressUpdate update)
{
    image_t image;
    unsigned char rsp[MAX_PACKET];
    unsigned char address[4];
    unsigned int siliconId;
    int rspSize = 0, i, err;

    g_abort = 0;
    err = read_image(file, &image);
    if (err != CYRET_SUCCESS)
        return err;
    if (comm->OpenConnection != NULL)
    {
        err = comm->OpenConnection();
        if (err != 0)
        {
            free_image(&image);
            return CYRET_ERR_COMM_MASK | err;
        }
    }

    err = send_command(comm, CMD_ENTER, key, key != NULL ? KEY_LENGTH : 0, rsp, &rspSize);
    if (err == CYRET_SUCCESS)
    {
        siliconId = rsp[0] | (rsp[1] << 8) | (rsp[2] << 16) | ((unsigned int)rsp[3] << 24);
        if (rspSize < 5 || siliconId != image.siliconId)
            err = CYRET_ERR_DEVICE;
        else if (rsp[4] != image.siliconRev)
            err = CYRET_ERR_VERSION;
    }

    for (i = 0; err == CYRET_SUCCESS && i < image.count; i++)
    {
        const row_t *row = &image.rows[i];
        if (g_abort)
        {
            send_command(comm, CMD_EXIT, NULL, 0, NULL, NULL);
            err = CYRET_ABORT;
            break;
        }
        switch (action)
        {
        case PROGRAM:
            err = send_row(comm, CMD_PROGRAM, row);
            if (err == CYRET_SUCCESS)
                err = send_row(comm, CMD_VERIFY, row);
            break;
        case VERIFY:
            err = send_row(comm, CMD_VERIFY, row);
            break;
        case ERASE:
            put_address(address, row->address);
            err = send_command(comm, CMD_ERASE, address, 4, NULL, NULL);
            break;
        }
        if (err == CYRET_SUCCESS && update != NULL)
            update(row->arrayId, row->rowNum);
    }

    /* Program leaves the bootloader active; erase and verify close it. */
    if (err == CYRET_SUCCESS && action != PROGRAM)
        err = send_command(comm, CMD_EXIT, NULL, 0, NULL, NULL);
    free_image(&image);
    return err;
}

int CyBtldr_Program(const char *file, const unsigned char *key, unsigned char appId, CyBtldr_CommunicationsData *comm,
                    CyBtldr_ProgressUpdate update)
{
    (void)appId;
    return run(PROGRAM, file, key, comm, update);
}

int CyBtldr_Erase(const char *file, const unsigned char *key, CyBtldr_CommunicationsData *comm,
                  CyBtldr_ProgressUpdate update)
{
    return run(ERASE, file, key, comm, update);
}

int CyBtldr_Verify(const char *file, const unsigned char *key, CyBtldr_CommunicationsData *comm,
                   CyBtldr_ProgressUpdate update)
{
    return run(VERIFY, file, key, comm, update);
}

/* Asks the running operation to stop before its next row; it then closes the bootloader and returns CYRET_ABORT. */
int CyBtldr_Abort(void)
{
    g_abort = 1;
    return CYRET_SUCCESS;
}
