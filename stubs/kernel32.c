/*
 * Stand-in for kernel32.dll's AttachConsole, which Mono on Linux lacks. There is no console to
 * attach: the process already writes to the terminal it was started from.
 */
int AttachConsole(int process_id) {
    (void)process_id;
    return 1;
}
