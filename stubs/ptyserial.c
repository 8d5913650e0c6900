/* Stand-in for the serial port driver under the scale stand-in (tehtnica.sh), loaded with LD_PRELOAD
 * into the mono process that opens the port. A pty has no modem lines, so the kernel refuses the
 * requests that Mono's SerialPort.Open() makes (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC); they are
 * answered here with success, and no lines for TIOCMGET. On such a port, a wait for input with nothing
 * buffered returns at once, so ReadExisting() gives "" as it does on Windows, instead of a timeout. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static char port[1024];

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY
        && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET)
            *(int *)arg = 0;
        if (fd >= 0 && fd < 1024)
            port[fd] = 1;
        return 0;
    }
    return r;
}

int poll(struct pollfd *fds, nfds_t n, int timeout)
{
    static int (*real)(struct pollfd *, nfds_t, int);
    int buffered = 0;
    if (!real)
        real = dlsym(RTLD_NEXT, "poll");
    if (n == 1 && fds[0].fd >= 0 && fds[0].fd < 1024 && port[fds[0].fd] && isatty(fds[0].fd)
        && ioctl(fds[0].fd, FIONREAD, &buffered) == 0 && buffered == 0) {
        fds[0].revents = fds[0].events & POLLIN;
        return 1;
    }
    return real(fds, n, timeout);
}
