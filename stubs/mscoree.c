/*
 * Stand-in for mscoree.dll's StrongNameSignatureVerificationEx, which Mono on Linux lacks. It
 * answers "not verified": nothing built here carries a strong-name signature.
 */
#include <stdint.h>

int StrongNameSignatureVerificationEx(const uint16_t *file_path, int force_verification, int *was_verified) {
    (void)file_path; (void)force_verification;
    *was_verified = 0;
    return 0;
}
