/*
 * Stand-in for the Windows COM memory and BSTR entry points (ole32's CoTaskMem* and oleaut32's
 * Sys*String and SafeArray*), built with gcc into liboleaut32.so.
 *
 * The module is 32-bit code: it keeps every pointer in a 32-bit int. On 64-bit Mono such a value
 * survives only below 2 GiB, so all native memory comes from one region mapped there. Mono with
 * MONO_COM=MS loads this library for Marshal.FreeBSTR (SysFreeString), and the module's C#
 * declares the same entry points with [DllImport("oleaut32")].
 *
 * Allocator: blocks carry a 16-byte header; sizes are rounded to a class (multiples of 16 up to
 * 1 KiB, powers of two above), freed blocks go on their class's free list and are reused first,
 * the rest of the region is handed out from the top. BSTR text is UTF-16, as on Windows.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <sys/mman.h>

#ifndef MAP_FIXED_NOREPLACE
#define MAP_FIXED_NOREPLACE 0x100000
#endif

#define REGION_SIZE  (256u << 20)   /* 256 MiB, reserved only: pages are used when touched */
#define REGION_FIRST 0x10000000u    /* first address tried */
#define REGION_STEP  (16u << 20)    /* moved up by this when the address is taken */
#define REGION_LIMIT 0x80000000u    /* the region must end at or below 2 GiB */
#define SMALL_LIMIT  1024u
#define CLASS_COUNT  96
#define E_NOTIMPL    ((int32_t)0x80004001)

typedef uint16_t OLECHAR;

typedef struct block
{
    uint32_t capacity;  /* usable bytes after the header */
    uint32_t size;      /* bytes asked for */
    uint32_t used;      /* 1 while allocated */
    uint32_t class_index;
} block;

static pthread_mutex_t heap_lock = PTHREAD_MUTEX_INITIALIZER;
static uint8_t *region;
static uint8_t *region_top;
static uint8_t *region_end;
static block *free_lists[CLASS_COUNT];

static int reserve_region(void)
{
    uintptr_t address;
    for (address = REGION_FIRST; address + REGION_SIZE <= REGION_LIMIT; address += REGION_STEP)
    {
        void *p = mmap((void *)address, REGION_SIZE, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == MAP_FAILED)
        {
            if (errno == EEXIST)
                continue;
            return 0;
        }
        if ((uintptr_t)p != address)
        {
            /* A kernel without MAP_FIXED_NOREPLACE treats the address as a hint only. */
            munmap(p, REGION_SIZE);
            continue;
        }
        region = p;
        region_top = p;
        region_end = region + REGION_SIZE;
        return 1;
    }
    return 0;
}

/* The class of a request and its rounded capacity. */
static int size_class(uint32_t size, uint32_t *capacity)
{
    if (size <= SMALL_LIMIT)
    {
        uint32_t rounded = size == 0 ? 16 : (size + 15u) & ~15u;
        *capacity = rounded;
        return (int)(rounded / 16u) - 1;
    }
    uint32_t rounded = 2 * SMALL_LIMIT;
    int index = 64;
    while (rounded < size)
    {
        if (rounded > REGION_SIZE)
            return -1;
        rounded <<= 1;
        index++;
    }
    *capacity = rounded;
    return index;
}

static void *heap_alloc(uint32_t size)
{
    uint32_t capacity;
    int index = size_class(size, &capacity);
    block *b = NULL;
    if (index < 0 || index >= CLASS_COUNT)
        return NULL;
    pthread_mutex_lock(&heap_lock);
    if (region != NULL || reserve_region())
    {
        b = free_lists[index];
        if (b != NULL)
        {
            free_lists[index] = *(block **)(b + 1);
        }
        else if ((size_t)(region_end - region_top) >= sizeof(block) + capacity)
        {
            b = (block *)region_top;
            region_top += sizeof(block) + capacity;
            b->capacity = capacity;
            b->class_index = (uint32_t)index;
        }
        if (b != NULL)
        {
            b->size = size;
            b->used = 1;
        }
    }
    pthread_mutex_unlock(&heap_lock);
    return b != NULL ? (void *)(b + 1) : NULL;
}

static void heap_free(void *p)
{
    if (p == NULL)
        return;
    block *b = (block *)p - 1;
    pthread_mutex_lock(&heap_lock);
    if (b->used)
    {
        b->used = 0;
        *(block **)(b + 1) = free_lists[b->class_index];
        free_lists[b->class_index] = b;
    }
    pthread_mutex_unlock(&heap_lock);
}

void *CoTaskMemAlloc(uint32_t cb)
{
    return heap_alloc(cb);
}

/* A null block allocates; a size of 0 frees the block and returns null. On failure the old
   block is left as it was. */
void *CoTaskMemRealloc(void *pv, uint32_t cb)
{
    if (pv == NULL)
        return heap_alloc(cb);
    if (cb == 0)
    {
        heap_free(pv);
        return NULL;
    }
    block *b = (block *)pv - 1;
    if (cb <= b->capacity)
    {
        b->size = cb;
        return pv;
    }
    void *q = heap_alloc(cb);
    if (q == NULL)
        return NULL;
    memcpy(q, pv, b->size);
    heap_free(pv);
    return q;
}

void CoTaskMemFree(void *pv)
{
    heap_free(pv);
}

/* Not a Windows export: the size last asked for a block (what _msize reports), which the C
   runtime stand-in's _recalloc needs to zero only the new bytes. */
uint32_t StandInBlockSize(void *pv)
{
    return pv == NULL ? 0 : ((block *)pv - 1)->size;
}

/* A BSTR points at its text; the 4 bytes before it hold the byte length, and a 2-byte
   terminator follows the text. */
OLECHAR *SysAllocStringLen(const OLECHAR *strIn, uint32_t ui)
{
    if (ui > (UINT32_MAX - 6u) / 2u)
        return NULL;
    uint8_t *p = heap_alloc(4u + ui * 2u + 2u);
    if (p == NULL)
        return NULL;
    *(uint32_t *)p = ui * 2u;
    OLECHAR *text = (OLECHAR *)(p + 4);
    if (strIn != NULL)
        memcpy(text, strIn, ui * 2u);
    text[ui] = 0;
    return text;
}

OLECHAR *SysAllocString(const OLECHAR *psz)
{
    if (psz == NULL)
        return NULL;
    uint32_t length = 0;
    while (psz[length] != 0)
        length++;
    return SysAllocStringLen(psz, length);
}

uint32_t SysStringLen(OLECHAR *pbstr)
{
    return pbstr == NULL ? 0 : *(uint32_t *)((uint8_t *)pbstr - 4) / 2u;
}

void SysFreeString(OLECHAR *bstrString)
{
    if (bstrString != NULL)
        heap_free((uint8_t *)bstrString - 4);
}

/*
 * Mono with MONO_COM=MS looks these up when it loads this library, beside the BSTR functions.
 * The module never passes a SAFEARRAY (no SAFEARRAY parameter or field is marshalled), so none
 * is ever created here: the HRESULT ones report E_NOTIMPL, SafeArrayGetDim reports no
 * dimensions and SafeArrayCreate creates nothing.
 */
uint32_t SafeArrayGetDim(void *psa)
{
    (void)psa;
    return 0;
}

int32_t SafeArrayGetLBound(void *psa, uint32_t nDim, int32_t *plLbound)
{
    (void)psa; (void)nDim; (void)plLbound;
    return E_NOTIMPL;
}

int32_t SafeArrayGetUBound(void *psa, uint32_t nDim, int32_t *plUbound)
{
    (void)psa; (void)nDim; (void)plUbound;
    return E_NOTIMPL;
}

int32_t SafeArrayPtrOfIndex(void *psa, int32_t *rgIndices, void **ppvData)
{
    (void)psa; (void)rgIndices; (void)ppvData;
    return E_NOTIMPL;
}

int32_t SafeArrayDestroy(void *psa)
{
    (void)psa;
    return E_NOTIMPL;
}

int32_t SafeArrayPutElement(void *psa, int32_t *rgIndices, void *pv)
{
    (void)psa; (void)rgIndices; (void)pv;
    return E_NOTIMPL;
}

void *SafeArrayCreate(uint16_t vt, uint32_t cDims, void *rgsabound)
{
    (void)vt; (void)cDims; (void)rgsabound;
    return NULL;
}
