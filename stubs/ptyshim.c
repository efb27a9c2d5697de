/*
 * Stand-in part of the modem's stand-in: lets Mono open a pseudo-terminal as a serial port.
 * Mono's SerialPort.Open sets DTR and RTS with ioctl, which a pty answers with ENOTTY.
 * Loaded with LD_PRELOAD, this answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC with success
 * where the real call says ENOTTY; every other call is passed through untouched.
 * Build: gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (real_ioctl == NULL)
    {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    int result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)argument = 0;
        }
        return 0;
    }
    return result;
}
