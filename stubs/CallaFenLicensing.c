/*
 * Stand-in for the native licensing library (CallaFenLicensing.dll) behind CallaFen's
 * NativeLicensing. It stands in for a licence server and so always refuses a checkout: no
 * feature is ever checked out, so there is never a feature configuration or an expiry date.
 * Only the functions that CallaFen calls are here.
 */
#include <stdlib.h>
#include <string.h>

#define ATTRIBUTE_LICENCE_SOURCE 4
#define ERROR_NONE 0
#define ERROR_CHECKOUT_REFUSED (-1)
#define EXPIRE_DAYS_NOT_AVAILABLE (-42)

/* Error information as CallaFen.LicenceJob.cs reads it: the minor number at +4, the system
 * number at +8 and the context string at +52. */
struct error_info {
    int major;
    int minor;
    int system;
    char reserved[40];
    const char *context;
} __attribute__((packed));

struct job {
    char *source;
    struct error_info error;
};

static void set_source(struct job *job, const char *source) {
    free(job->source);
    job->source = strdup(source != NULL ? source : "");
    job->error.context = job->source;
}

int CreateJob(struct job *shared_job, void *code, struct job **job) {
    (void)code; /* no vendor code is written */
    *job = calloc(1, sizeof(struct job));
    if (*job == NULL) {
        return ERROR_CHECKOUT_REFUSED;
    }
    set_source(*job, shared_job != NULL ? shared_job->source : "");
    return ERROR_NONE;
}

int SetAttribute(struct job *job, int attribute, const char *value) {
    /* The retry count, exit callback and user data are accepted: a stand-in that never grants
     * a licence never retries, and has no licence whose loss it could report. */
    if (attribute == ATTRIBUTE_LICENCE_SOURCE) {
        set_source(job, value);
    }
    return ERROR_NONE;
}

int Checkout(struct job *job, const char *feature, const char *version, int number, int flags,
             void *code, int duplicate_grouping) {
    (void)feature; (void)version; (void)number; (void)flags; (void)code; (void)duplicate_grouping;
    job->error.major = ERROR_CHECKOUT_REFUSED;
    job->error.minor = 0;
    job->error.system = 0;
    return job->error.major;
}

void Checkin(struct job *job, const char *feature, int keep_connection) {
    /* Nothing is ever checked out, so nothing is checked in. */
    (void)job; (void)feature; (void)keep_connection;
}

void *GetFeatureConfig(struct job *job, const char *feature) {
    (void)job; (void)feature;
    return NULL; /* only a checked-out feature has a configuration */
}

int GetExpireDays(struct job *job, void *config) {
    (void)job; (void)config;
    return EXPIRE_DAYS_NOT_AVAILABLE; /* the configuration is always null here */
}

int GetErrorNumber(struct job *job) {
    return job->error.major;
}

struct error_info *GetErrorInfo(struct job *job) {
    return &job->error;
}

const char *GetErrorShortText(struct job *job) {
    return job->error.major == ERROR_NONE ? "No error" : "Checkout refused: no licence server available";
}

void FreeJob(struct job *job) {
    if (job != NULL) {
        free(job->source);
        free(job);
    }
}
