/*
 * Stand-in for the Windows display and window API (gdi32.dll, user32.dll) under Mono, mapped by
 * DorteTia.dll.config. It answers as one screen of 1920x1080 logical pixels whose DPI is 96, or
 * the value of the environment variable WINAPI_SCREEN_DPI; its physical size follows from that
 * DPI. There are no windows: nothing is minimised, brought to the front or sent a message.
 */
#include <stdint.h>
#include <stdlib.h>

#define HORZRES 8
#define VERTRES 10
#define LOGPIXELSX 88
#define LOGPIXELSY 90
#define DESKTOPVERTRES 117
#define DESKTOPHORZRES 118

#define LOGICAL_WIDTH 1920
#define LOGICAL_HEIGHT 1080

static int screen_dpi(void)
{
    const char *value = getenv("WINAPI_SCREEN_DPI");
    int dpi = value ? atoi(value) : 0;
    return dpi > 0 ? dpi : 96;
}

/* The one screen's device context. */
static int screen_dc;

void *CreateDC(const char *driver, const char *device, const char *output, void *init)
{
    return &screen_dc;
}

int DeleteDC(void *hdc)
{
    return 1;
}

int GetDeviceCaps(void *hdc, int index)
{
    switch (index)
    {
    case LOGPIXELSX:
    case LOGPIXELSY:
        return screen_dpi();
    case HORZRES:
        return LOGICAL_WIDTH;
    case VERTRES:
        return LOGICAL_HEIGHT;
    case DESKTOPHORZRES:
        return LOGICAL_WIDTH * screen_dpi() / 96;
    case DESKTOPVERTRES:
        return LOGICAL_HEIGHT * screen_dpi() / 96;
    default:
        return 0;
    }
}

intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    return 0;
}

int SetForegroundWindow(void *hwnd)
{
    return 0;
}

int IsIconic(void *hwnd)
{
    return 0;
}

int OpenIcon(void *hwnd)
{
    return 0;
}
