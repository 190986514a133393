/* Stand-in for the modem lines of a serial port, on a pseudo-terminal.
 * Mono's SerialPort.Open sets RTS/DTR with TIOCMGET/TIOCMSET, which a pty refuses
 * ("Inappropriate ioctl for device"). Preloaded (LD_PRELOAD), this answers those
 * modem-line ioctls for a terminal that refuses them and passes every other call on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int modem_lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    int *arg = va_arg(ap, int *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result != -1 || errno != ENOTTY || !isatty(fd))
        return result;
    switch (request) {
    case TIOCMGET: *arg = modem_lines; return 0;
    case TIOCMSET: modem_lines = *arg; return 0;
    case TIOCMBIS: modem_lines |= *arg; return 0;
    case TIOCMBIC: modem_lines &= ~*arg; return 0;
    }
    return result;
}
