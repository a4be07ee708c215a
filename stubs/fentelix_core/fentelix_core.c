/*
 * fentelix_core: a plain stand-in for the messenger's native core library.
 *
 * The real core (the messenger's whole state machine and network side) is not in this repository
 * and is not rebuilt here. This file only lets the C# bindings in src/Core load and run: it exports
 * every function they declare, with the C signatures their declarations imply, the contract version
 * and checksums that _UniFFILib checks, real buffer allocation, and the callback tables they
 * register. It holds no state machine and no network, and each function gives the plainest valid
 * answer:
 *   - core_new keeps the listener and secret store it is handed (and releases them when the core
 *     is freed); subscribing to the shell topic answers a signed-out shell through the listener, so
 *     the messenger opens on sign-in; other topics answer nothing; actions are accepted and dropped;
 *   - demo_screens holds one screen, "chats", with that same signed-out shell;
 *   - the phone helpers hand the typed digits back;
 *   - purchases and plans answer unpaid (the free tier, nothing purchased);
 *   - everything else answers "nothing known" in its encoding (empty, none, zero, false).
 *
 * Encodings follow the C# converters: big-endian; strings and byte arrays carry an i32 length inside
 * a buffer and none at the top level; sequences an i32 count; optionals a 0/1 byte; enums and unions
 * an i32 tag starting at 1.
 *
 * Build (Linux; done by src/FenteLix.csproj through fentelix_core.targets):
 *   cc -shared -fPIC -O2 -o libfentelix_core.so fentelix_core.c
 * Build as fentelix_core.dll for Windows: see README.md.
 */

#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define WIN32_LEAN_AND_MEAN
#include <windows.h>
#define EXPORT __declspec(dllexport)
static SRWLOCK g_lock = SRWLOCK_INIT;
#define LOCK() AcquireSRWLockExclusive(&g_lock)
#define UNLOCK() ReleaseSRWLockExclusive(&g_lock)
#else
#include <pthread.h>
#define EXPORT __attribute__((visibility("default")))
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
#define LOCK() pthread_mutex_lock(&g_lock)
#define UNLOCK() pthread_mutex_unlock(&g_lock)
#endif

/* ---- Types shared with the C# bindings -------------------------------------------------------- */

typedef struct RustBuffer {
    uint64_t capacity;
    uint64_t len;
    uint8_t *data;
} RustBuffer;

typedef struct RustCallStatus {
    int8_t code; /* 0 success, 1 declared error, 2 panic (error_buf holds a UTF-8 message) */
    RustBuffer error_buf;
} RustCallStatus;

typedef struct ForeignBytes {
    int32_t len;
    const uint8_t *data;
} ForeignBytes;

typedef void (*CallbackFree)(uint64_t handle);
typedef uint64_t (*CallbackClone)(uint64_t handle);

typedef struct CoreListenerVTable {
    CallbackFree uniffi_free;
    CallbackClone uniffi_clone;
    void (*on_state)(uint64_t handle, RustBuffer state, void *out_return, RustCallStatus *status);
} CoreListenerVTable;

typedef struct RabbitLanguageModelVTable {
    CallbackFree uniffi_free;
    CallbackClone uniffi_clone;
    void (*info)(uint64_t handle, void *out_return, RustCallStatus *status);
    void (*generate)(uint64_t handle, RustBuffer request, uint64_t done, void *out_return,
                     RustCallStatus *status);
} RabbitLanguageModelVTable;

typedef struct SecretStoreVTable {
    CallbackFree uniffi_free;
    CallbackClone uniffi_clone;
    void (*get)(uint64_t handle, RustBuffer key, void *out_return, RustCallStatus *status);
    void (*set)(uint64_t handle, RustBuffer key, RustBuffer value, void *out_return,
                RustCallStatus *status);
    void (*remove)(uint64_t handle, RustBuffer key, void *out_return, RustCallStatus *status);
} SecretStoreVTable;

/* The tables stay valid for the life of the process (NativeMethods.cs), so the pointers are kept. */
static const CoreListenerVTable *g_listener_vtable;
static const RabbitLanguageModelVTable *g_model_vtable;
static const SecretStoreVTable *g_secrets_vtable;

/* ---- Buffers ---------------------------------------------------------------------------------- */

/* Every buffer handed out has a data pointer, even when empty: the bindings read through it. */
static RustBuffer rb_new(uint64_t len)
{
    RustBuffer b;
    uint64_t cap = len ? len : 1;
    b.data = (uint8_t *)calloc((size_t)cap, 1);
    if (!b.data)
        abort(); /* as the real core does when memory runs out */
    b.capacity = cap;
    b.len = len;
    return b;
}

static RustBuffer rb_copy(const void *bytes, uint64_t len)
{
    RustBuffer b = rb_new(len);
    if (len)
        memcpy(b.data, bytes, (size_t)len);
    return b;
}

static void rb_free(RustBuffer b)
{
    free(b.data);
}

static void set_panic(RustCallStatus *status, const char *message)
{
    if (!status)
        return;
    status->code = 2;
    status->error_buf = rb_copy(message, strlen(message));
}

/* A growing buffer for building answers. */
typedef struct Out {
    RustBuffer b;
} Out;

static Out out_new(void)
{
    Out o;
    o.b = rb_new(64);
    o.b.len = 0;
    return o;
}

static void out_put(Out *o, const void *bytes, uint64_t n)
{
    if (o->b.len + n > o->b.capacity) {
        uint64_t cap = o->b.capacity * 2;
        while (cap < o->b.len + n)
            cap *= 2;
        uint8_t *data = (uint8_t *)realloc(o->b.data, (size_t)cap);
        if (!data)
            abort();
        o->b.data = data;
        o->b.capacity = cap;
    }
    if (n)
        memcpy(o->b.data + o->b.len, bytes, (size_t)n);
    o->b.len += n;
}

static void put_u8(Out *o, uint8_t v)
{
    out_put(o, &v, 1);
}

static void put_i32(Out *o, int32_t v)
{
    uint32_t u = (uint32_t)v;
    uint8_t be[4] = {(uint8_t)(u >> 24), (uint8_t)(u >> 16), (uint8_t)(u >> 8), (uint8_t)u};
    out_put(o, be, 4);
}

static void put_f64(Out *o, double v)
{
    uint64_t u;
    uint8_t be[8];
    memcpy(&u, &v, 8);
    for (int i = 0; i < 8; i++)
        be[i] = (uint8_t)(u >> (56 - 8 * i));
    out_put(o, be, 8);
}

static void put_bytes_str(Out *o, const uint8_t *bytes, uint64_t len)
{
    put_i32(o, (int32_t)len);
    out_put(o, bytes, len);
}

static void put_str(Out *o, const char *s)
{
    put_bytes_str(o, (const uint8_t *)s, strlen(s));
}

#define put_bool put_u8
#define put_none(o) put_u8((o), 0)
#define put_empty_seq(o) put_i32((o), 0)
#define put_tag put_i32

/* ---- Reading what the bindings send ----------------------------------------------------------- */

static int32_t read_i32(RustBuffer b, uint64_t at)
{
    if (!b.data || b.len < at + 4)
        return 0;
    return (int32_t)(((uint32_t)b.data[at] << 24) | ((uint32_t)b.data[at + 1] << 16) |
                     ((uint32_t)b.data[at + 2] << 8) | (uint32_t)b.data[at + 3]);
}

static uint64_t read_u64(RustBuffer b, uint64_t at)
{
    uint64_t v = 0;
    if (!b.data || b.len < at + 8)
        return 0;
    for (int i = 0; i < 8; i++)
        v = (v << 8) | b.data[at + i];
    return v;
}

/* ---- Answers ---------------------------------------------------------------------------------- */

/* Topic tags (FfiConverterTypeTopic) and State tags (FfiConverterTypeState). */
#define TOPIC_SHELL 1
#define STATE_SHELL 1
/* FfiConverterTypeLabels: one entry per Labels field, all strings but the last, a string sequence;
   empty, both take an i32 zero. */
#define LABELS_FIELDS 182

/* ShellState (FfiConverterTypeShellState) with the phase SignedOut and nothing else known. */
static void put_signed_out_shell(Out *o)
{
    int i;
    put_tag(o, 2);       /* ShellPhase.SignedOut */
    put_tag(o, 1);       /*   SignInState.Step: SignInStep.Server */
    put_str(o, "");      /*   Server */
    put_bool(o, 0);      /*   Busy */
    put_none(o);         /*   Error */
    put_str(o, "");      /*   Title */
    put_str(o, "");      /*   Body */
    put_str(o, "");      /*   PrimaryLabel */
    put_none(o);         /* Toast */
    put_none(o);         /* Browser */
    put_none(o);         /* Viewer */
    put_none(o);         /* Me */
    put_tag(o, 1);       /* Sync: SyncStatus.Idle */
    put_none(o);         /* OpenRoom */
    put_i32(o, 0);       /* BackgroundWork */
    for (i = 0; i < LABELS_FIELDS; i++)
        put_i32(o, 0);   /* Labels: empty strings, no quick reactions */
    put_bool(o, 0);      /* Feedback.Sounds */
    put_bool(o, 0);      /* Feedback.Vibration */
    put_none(o);         /* Update */
    put_str(o, "");      /* Locale.Code */
    put_bool(o, 0);      /* Locale.Rtl */
    for (i = 0; i < 8; i++)
        put_none(o);     /* Ask, Verification, OpenLink, Join, Lock, ShareFile, AddContact, LiveShare */
    put_empty_seq(o);    /* Reminders */
    put_none(o);         /* RabbitPlace */
}

/* PlansState (FfiConverterTypePlansState), unpaid: the free tier, nothing purchased. */
static void put_unpaid_plans(Out *o, int32_t channel)
{
    int i;
    put_str(o, "");      /* Title */
    put_tag(o, 1);       /* Tier: PlanTier.Free */
    put_tag(o, 1);       /* Status: PlanStatus.Active */
    put_str(o, "");      /* Summary */
    put_none(o);         /* Renews */
    put_tag(o, 1);       /* Source: PlanSource.None */
    put_none(o);         /* SourceWords */
    put_empty_seq(o);    /* Options */
    put_str(o, "");      /* BillingId */
    put_tag(o, channel); /* Purchase: the channel asked about */
    put_bool(o, 0);      /* Loading */
    for (i = 0; i < 4; i++)
        put_none(o);     /* Error, RestoreButton, ManageButton, Warning */
    put_empty_seq(o);    /* Overage */
    for (i = 0; i < 4; i++)
        put_str(o, "");  /* ChooseButton, Unavailable, HeroTitle, HeroBody */
    put_none(o);         /* HeroAvatar */
    put_empty_seq(o);    /* HeroNetworks */
    put_str(o, "");      /* CurrentTag */
    put_str(o, "");      /* PerMonth */
    put_i32(o, 0);       /* InUse */
    put_none(o);         /* Limit */
    put_str(o, "");      /* InUseWords */
    put_empty_seq(o);    /* InUseNetworks */
    put_bool(o, 0);      /* Over */
    put_none(o);         /* Purchased */
    put_str(o, "");      /* RenewalNote */
    for (i = 0; i < 4; i++)
        put_str(o, "");  /* Legal: LegalLinks */
    put_tag(o, 1);       /* Period: PlanPeriod.Monthly */
    for (i = 0; i < 3; i++)
        put_str(o, "");  /* PeriodMonthly, PeriodYearly, PeriodSave */
    put_empty_seq(o);    /* StoreProducts */
    put_none(o);         /* GiveButton */
    put_none(o);         /* GiftLine */
    put_empty_seq(o);    /* SavedGifts */
    put_none(o);         /* Gift */
}

/* LocationPlaces (FfiConverterTypeLocationPlaces): no accuracy, no places. */
static void put_no_places(Out *o)
{
    put_none(o);
    put_empty_seq(o);
}

static RustBuffer answer_none(void)
{
    return rb_copy("", 1); /* one zero byte: an absent optional */
}

static RustBuffer answer_empty_seq(void)
{
    return rb_copy("\0\0\0\0", 4);
}

static RustBuffer answer_empty_string(void)
{
    return rb_new(0);
}

/* ---- Objects handed to C#: cores and notification cores --------------------------------------- */

/* Handles are even, as the bindings expect of native objects; odd handles are theirs. */
enum { KIND_FREE, KIND_CORE, KIND_NOTIFICATION };

typedef struct Object {
    int kind;
    uint64_t handle;
    uint64_t refs;
    uint64_t listener; /* CoreListener handle, cores only */
    uint64_t secrets;  /* SecretStore handle */
    int has_model;
    uint64_t model;    /* RabbitLanguageModel handle from set_rabbit_model */
} Object;

#define MAX_OBJECTS 64
static Object g_objects[MAX_OBJECTS];
static uint64_t g_next_serial = 1;

static void release_foreign(const Object *o)
{
    if (o->kind == KIND_CORE && g_listener_vtable && g_listener_vtable->uniffi_free)
        g_listener_vtable->uniffi_free(o->listener);
    if (g_secrets_vtable && g_secrets_vtable->uniffi_free)
        g_secrets_vtable->uniffi_free(o->secrets);
    if (o->has_model && g_model_vtable && g_model_vtable->uniffi_free)
        g_model_vtable->uniffi_free(o->model);
}

static uint64_t object_new(int kind, uint64_t listener, uint64_t secrets, RustCallStatus *status)
{
    int i;
    uint64_t handle = 0;
    LOCK();
    for (i = 0; i < MAX_OBJECTS; i++) {
        if (g_objects[i].kind == KIND_FREE) {
            memset(&g_objects[i], 0, sizeof g_objects[i]);
            g_objects[i].kind = kind;
            g_objects[i].handle = handle = (g_next_serial++) << 1;
            g_objects[i].refs = 1;
            g_objects[i].listener = listener;
            g_objects[i].secrets = secrets;
            break;
        }
    }
    UNLOCK();
    if (!handle) {
        Object gone;
        memset(&gone, 0, sizeof gone);
        gone.kind = kind;
        gone.listener = listener;
        gone.secrets = secrets;
        release_foreign(&gone);
        set_panic(status, "fentelix_core stand-in: too many live cores");
    }
    return handle;
}

static Object *find_locked(uint64_t handle, int kind)
{
    int i;
    for (i = 0; i < MAX_OBJECTS; i++)
        if (g_objects[i].kind == kind && g_objects[i].handle == handle)
            return &g_objects[i];
    return NULL;
}

/* Copies the object for a method call; the call holds the reference the caller cloned for it. */
static int object_get(uint64_t handle, int kind, Object *copy, RustCallStatus *status)
{
    Object *o;
    LOCK();
    o = find_locked(handle, kind);
    if (o)
        *copy = *o;
    UNLOCK();
    if (!o)
        set_panic(status, "fentelix_core stand-in: unknown or released handle");
    return o != NULL;
}

static uint64_t object_clone(uint64_t handle, int kind, RustCallStatus *status)
{
    Object *o;
    LOCK();
    o = find_locked(handle, kind);
    if (o)
        o->refs++;
    UNLOCK();
    if (!o)
        set_panic(status, "fentelix_core stand-in: unknown or released handle");
    return o ? handle : 0;
}

/* Drops one reference; the last one frees the object and releases what it kept. */
static void object_release(uint64_t handle, int kind, RustCallStatus *status)
{
    Object *o, gone;
    int last = 0;
    LOCK();
    o = find_locked(handle, kind);
    if (o && --o->refs == 0) {
        gone = *o;
        o->kind = KIND_FREE;
        last = 1;
    }
    UNLOCK();
    if (!o)
        set_panic(status, "fentelix_core stand-in: unknown or released handle");
    else if (last)
        release_foreign(&gone);
}

/* ---- Contract version and checksums ----------------------------------------------------------- */

EXPORT uint32_t ffi_fentelix_core_uniffi_contract_version(void)
{
    return 30;
}

#define CHECKSUM(name, value) \
    EXPORT uint16_t uniffi_fentelix_core_checksum_##name(void) { return (uint16_t)(value); }

CHECKSUM(func_car_messages_on, 2359)
CHECKSUM(func_document_pages_text, 27845)
CHECKSUM(func_emoji_catalogue, 7220)
CHECKSUM(func_interface_scale, 41923)
CHECKSUM(func_interface_scale_text, 27576)
CHECKSUM(func_launch_at_startup_choice, 4595)
CHECKSUM(func_launch_at_startup_on, 64986)
CHECKSUM(func_location_places, 15356)
CHECKSUM(func_no_keyring_words, 12810)
CHECKSUM(func_notification_preview_of, 32818)
CHECKSUM(func_phone_apply_input, 34348)
CHECKSUM(func_phone_compose_e164, 17513)
CHECKSUM(func_phone_countries_matching, 1704)
CHECKSUM(func_phone_country, 52652)
CHECKSUM(func_phone_default_country_from_languages, 47868)
CHECKSUM(func_phone_format_national, 3568)
CHECKSUM(func_phone_national_hint, 29081)
CHECKSUM(func_demo_location, 54720)
CHECKSUM(func_demo_plans, 457)
CHECKSUM(func_demo_screens, 61257)
CHECKSUM(func_set_demo_pictures, 34524)
CHECKSUM(func_notification_retryable, 17741)
CHECKSUM(method_core_action, 43899)
CHECKSUM(method_core_call_frame, 23232)
CHECKSUM(method_core_set_rabbit_model, 30344)
CHECKSUM(method_core_subscribe, 12640)
CHECKSUM(method_core_unsubscribe, 39098)
CHECKSUM(method_corelistener_on_state, 56495)
CHECKSUM(method_rabbitlanguagemodel_info, 27633)
CHECKSUM(method_rabbitlanguagemodel_generate, 29124)
CHECKSUM(method_rabbitmodelcompletion_fail, 16407)
CHECKSUM(method_rabbitmodelcompletion_is_cancelled, 45919)
CHECKSUM(method_rabbitmodelcompletion_text, 39358)
CHECKSUM(method_rabbitmodelcompletion_tool_call, 1190)
CHECKSUM(method_secretstore_get, 26908)
CHECKSUM(method_secretstore_set, 22373)
CHECKSUM(method_secretstore_delete, 29243)
CHECKSUM(method_notificationcore_fetch, 21817)
CHECKSUM(constructor_core_new, 46308)
CHECKSUM(constructor_notificationcore_new, 44063)

/* ---- Callback tables -------------------------------------------------------------------------- */

EXPORT void uniffi_fentelix_core_fn_init_callback_vtable_corelistener(const CoreListenerVTable *vtable)
{
    g_listener_vtable = vtable;
}

EXPORT void uniffi_fentelix_core_fn_init_callback_vtable_rabbitlanguagemodel(
    const RabbitLanguageModelVTable *vtable)
{
    g_model_vtable = vtable;
}

EXPORT void uniffi_fentelix_core_fn_init_callback_vtable_secretstore(const SecretStoreVTable *vtable)
{
    g_secrets_vtable = vtable;
}

/* ---- Buffer functions ------------------------------------------------------------------------- */

EXPORT RustBuffer ffi_fentelix_core_rustbuffer_alloc(uint64_t size, RustCallStatus *status)
{
    if (size > INT32_MAX) {
        set_panic(status, "fentelix_core stand-in: buffer size exceeds i32::MAX");
        return rb_new(0);
    }
    return rb_new(size);
}

EXPORT RustBuffer ffi_fentelix_core_rustbuffer_from_bytes(ForeignBytes bytes, RustCallStatus *status)
{
    (void)status;
    return rb_copy(bytes.data, bytes.len > 0 ? (uint64_t)bytes.len : 0);
}

EXPORT void ffi_fentelix_core_rustbuffer_free(RustBuffer buf, RustCallStatus *status)
{
    (void)status;
    rb_free(buf);
}

EXPORT RustBuffer ffi_fentelix_core_rustbuffer_reserve(RustBuffer buf, uint64_t additional,
                                                      RustCallStatus *status)
{
    uint64_t need = buf.len + additional;
    if (need > INT32_MAX) {
        set_panic(status, "fentelix_core stand-in: buffer size exceeds i32::MAX");
        return buf;
    }
    if (!buf.data || need > buf.capacity) {
        uint64_t cap = need ? need : 1;
        uint8_t *data = (uint8_t *)realloc(buf.data, (size_t)cap);
        if (!data)
            abort();
        buf.data = data;
        buf.capacity = cap;
    }
    return buf;
}

/* ---- Core ------------------------------------------------------------------------------------- */

EXPORT uint64_t uniffi_fentelix_core_fn_constructor_core_new(RustBuffer config, uint64_t listener,
                                                            uint64_t secrets, RustCallStatus *status)
{
    rb_free(config);
    return object_new(KIND_CORE, listener, secrets, status);
}

EXPORT uint64_t uniffi_fentelix_core_fn_clone_core(uint64_t handle, RustCallStatus *status)
{
    return object_clone(handle, KIND_CORE, status);
}

EXPORT void uniffi_fentelix_core_fn_free_core(uint64_t handle, RustCallStatus *status)
{
    object_release(handle, KIND_CORE, status);
}

EXPORT void uniffi_fentelix_core_fn_method_core_action(uint64_t ptr, RustBuffer action,
                                                      RustCallStatus *status)
{
    Object core;
    rb_free(action);
    if (object_get(ptr, KIND_CORE, &core, status))
        object_release(ptr, KIND_CORE, status);
}

/* Hands a State.Shell with a signed-out shell to the listener. */
static void send_signed_out_shell(uint64_t listener, RustCallStatus *status)
{
    Out o;
    RustCallStatus call;
    uint8_t unit = 0;
    if (!g_listener_vtable || !g_listener_vtable->on_state) {
        set_panic(status, "fentelix_core stand-in: no CoreListener callback table registered");
        return;
    }
    o = out_new();
    put_tag(&o, STATE_SHELL);
    put_signed_out_shell(&o);
    memset(&call, 0, sizeof call);
    /* The state buffer now belongs to the listener's side, which frees it. */
    g_listener_vtable->on_state(listener, o.b, &unit, &call);
    if (call.code == 2 && status) {
        status->code = 2;
        status->error_buf = call.error_buf;
    } else if (call.code != 0) {
        rb_free(call.error_buf);
        set_panic(status, "fentelix_core stand-in: CoreListener.on_state failed");
    }
}

EXPORT void uniffi_fentelix_core_fn_method_core_subscribe(uint64_t ptr, RustBuffer topic,
                                                         RustCallStatus *status)
{
    Object core;
    int32_t tag = read_i32(topic, 0);
    rb_free(topic);
    if (!object_get(ptr, KIND_CORE, &core, status))
        return;
    if (tag == TOPIC_SHELL)
        send_signed_out_shell(core.listener, status);
    object_release(ptr, KIND_CORE, status);
}

EXPORT void uniffi_fentelix_core_fn_method_core_unsubscribe(uint64_t ptr, RustBuffer topic,
                                                           RustCallStatus *status)
{
    Object core;
    rb_free(topic);
    if (object_get(ptr, KIND_CORE, &core, status))
        object_release(ptr, KIND_CORE, status);
}

EXPORT RustBuffer uniffi_fentelix_core_fn_method_core_call_frame(uint64_t ptr, RustBuffer identity,
                                                                uint64_t after_seq,
                                                                RustCallStatus *status)
{
    Object core;
    (void)after_seq;
    rb_free(identity);
    if (object_get(ptr, KIND_CORE, &core, status))
        object_release(ptr, KIND_CORE, status);
    return answer_none(); /* no call frame */
}

/* Keeps the model it is handed (Option<RabbitLanguageModel>) in place of the one before. */
EXPORT void uniffi_fentelix_core_fn_method_core_set_rabbit_model(uint64_t ptr, RustBuffer model,
                                                                RustCallStatus *status)
{
    Object *o, old;
    int has = model.len >= 9 && model.data[0] == 1;
    uint64_t handle = has ? read_u64(model, 1) : 0;
    int found;
    rb_free(model);
    memset(&old, 0, sizeof old);
    LOCK();
    o = find_locked(ptr, KIND_CORE);
    found = o != NULL;
    if (o) {
        old.has_model = o->has_model;
        old.model = o->model;
        o->has_model = has;
        o->model = handle;
    }
    UNLOCK();
    if (!found) {
        if (has && g_model_vtable && g_model_vtable->uniffi_free)
            g_model_vtable->uniffi_free(handle);
        set_panic(status, "fentelix_core stand-in: unknown or released handle");
        return;
    }
    if (old.has_model && g_model_vtable && g_model_vtable->uniffi_free)
        g_model_vtable->uniffi_free(old.model);
    object_release(ptr, KIND_CORE, status);
}

/* ---- Notification core ------------------------------------------------------------------------ */

EXPORT uint64_t uniffi_fentelix_core_fn_constructor_notificationcore_new(RustBuffer config,
                                                                        uint64_t secrets,
                                                                        RustCallStatus *status)
{
    rb_free(config);
    return object_new(KIND_NOTIFICATION, 0, secrets, status);
}

EXPORT uint64_t uniffi_fentelix_core_fn_clone_notificationcore(uint64_t handle, RustCallStatus *status)
{
    return object_clone(handle, KIND_NOTIFICATION, status);
}

EXPORT void uniffi_fentelix_core_fn_free_notificationcore(uint64_t handle, RustCallStatus *status)
{
    object_release(handle, KIND_NOTIFICATION, status);
}

EXPORT RustBuffer uniffi_fentelix_core_fn_method_notificationcore_fetch(uint64_t ptr, RustBuffer room_id,
                                                                       RustBuffer event_id,
                                                                       RustCallStatus *status)
{
    Object nc;
    rb_free(room_id);
    rb_free(event_id);
    if (object_get(ptr, KIND_NOTIFICATION, &nc, status))
        object_release(ptr, KIND_NOTIFICATION, status);
    return answer_none(); /* no notification content */
}

/* ---- Native-side objects the stand-in never creates ------------------------------------------- */
/* A core-implemented listener, model, completion or secret store would come from the core; this one
   hands out none, so these only accept their arguments. */

EXPORT uint64_t uniffi_fentelix_core_fn_clone_corelistener(uint64_t handle, RustCallStatus *status)
{
    (void)status;
    return handle;
}

EXPORT void uniffi_fentelix_core_fn_free_corelistener(uint64_t handle, RustCallStatus *status)
{
    (void)handle;
    (void)status;
}

EXPORT void uniffi_fentelix_core_fn_method_corelistener_on_state(uint64_t ptr, RustBuffer state,
                                                                RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(state);
}

EXPORT uint64_t uniffi_fentelix_core_fn_clone_rabbitlanguagemodel(uint64_t handle, RustCallStatus *status)
{
    (void)status;
    return handle;
}

EXPORT void uniffi_fentelix_core_fn_free_rabbitlanguagemodel(uint64_t handle, RustCallStatus *status)
{
    (void)handle;
    (void)status;
}

/* RabbitModelInfo: no name, no context, not available. */
EXPORT RustBuffer uniffi_fentelix_core_fn_method_rabbitlanguagemodel_info(uint64_t ptr,
                                                                         RustCallStatus *status)
{
    Out o = out_new();
    (void)ptr;
    (void)status;
    put_str(&o, "");
    put_i32(&o, 0);
    put_bool(&o, 0);
    return o.b;
}

EXPORT void uniffi_fentelix_core_fn_method_rabbitlanguagemodel_generate(uint64_t ptr, RustBuffer request,
                                                                       uint64_t done,
                                                                       RustCallStatus *status)
{
    (void)ptr;
    (void)done;
    (void)status;
    rb_free(request);
}

EXPORT uint64_t uniffi_fentelix_core_fn_clone_rabbitmodelcompletion(uint64_t handle,
                                                                   RustCallStatus *status)
{
    (void)status;
    return handle;
}

EXPORT void uniffi_fentelix_core_fn_free_rabbitmodelcompletion(uint64_t handle, RustCallStatus *status)
{
    (void)handle;
    (void)status;
}

EXPORT void uniffi_fentelix_core_fn_method_rabbitmodelcompletion_fail(uint64_t ptr, RustBuffer error,
                                                                     RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(error);
}

EXPORT int8_t uniffi_fentelix_core_fn_method_rabbitmodelcompletion_is_cancelled(uint64_t ptr,
                                                                               RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    return 0;
}

EXPORT void uniffi_fentelix_core_fn_method_rabbitmodelcompletion_text(uint64_t ptr, RustBuffer text,
                                                                     RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(text);
}

EXPORT void uniffi_fentelix_core_fn_method_rabbitmodelcompletion_tool_call(uint64_t ptr, RustBuffer name,
                                                                          RustBuffer arguments,
                                                                          RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(name);
    rb_free(arguments);
}

EXPORT uint64_t uniffi_fentelix_core_fn_clone_secretstore(uint64_t handle, RustCallStatus *status)
{
    (void)status;
    return handle;
}

EXPORT void uniffi_fentelix_core_fn_free_secretstore(uint64_t handle, RustCallStatus *status)
{
    (void)handle;
    (void)status;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_method_secretstore_get(uint64_t ptr, RustBuffer key,
                                                                RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(key);
    return answer_none(); /* no secret */
}

EXPORT void uniffi_fentelix_core_fn_method_secretstore_set(uint64_t ptr, RustBuffer key, RustBuffer value,
                                                          RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(key);
    rb_free(value);
}

EXPORT void uniffi_fentelix_core_fn_method_secretstore_delete(uint64_t ptr, RustBuffer key,
                                                             RustCallStatus *status)
{
    (void)ptr;
    (void)status;
    rb_free(key);
}

/* ---- Functions -------------------------------------------------------------------------------- */

EXPORT int8_t uniffi_fentelix_core_fn_func_car_messages_on(RustBuffer data_dir, RustCallStatus *status)
{
    (void)status;
    rb_free(data_dir);
    return 0;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_document_pages_text(uint32_t pages, RustCallStatus *status)
{
    (void)pages;
    (void)status;
    return answer_empty_string();
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_emoji_catalogue(RustBuffer query, RustCallStatus *status)
{
    (void)status;
    rb_free(query);
    return answer_empty_seq(); /* no emoji groups */
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_interface_scale(RustBuffer data_dir, RustCallStatus *status)
{
    (void)status;
    rb_free(data_dir);
    return answer_none(); /* no scale chosen */
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_interface_scale_text(uint32_t percent,
                                                                   RustCallStatus *status)
{
    (void)percent;
    (void)status;
    return answer_empty_string();
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_launch_at_startup_choice(RustBuffer data_dir,
                                                                       RustCallStatus *status)
{
    (void)status;
    rb_free(data_dir);
    return answer_none(); /* no choice made */
}

EXPORT int8_t uniffi_fentelix_core_fn_func_launch_at_startup_on(RustBuffer data_dir,
                                                               RustCallStatus *status)
{
    (void)status;
    rb_free(data_dir);
    return 0;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_location_places(RustBuffer here, RustBuffer found,
                                                              RustCallStatus *status)
{
    Out o = out_new();
    (void)status;
    rb_free(here);
    rb_free(found);
    put_no_places(&o);
    return o.b;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_no_keyring_words(RustCallStatus *status)
{
    (void)status;
    return answer_empty_string();
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_notification_preview_of(RustBuffer data_dir,
                                                                      RustCallStatus *status)
{
    Out o = out_new();
    (void)status;
    rb_free(data_dir);
    put_tag(&o, 1); /* NotificationPreview.Full, the default */
    return o.b;
}

/* PhoneInput: the country as it was and the typed text as it was. */
EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_apply_input(RustBuffer current_iso, RustBuffer raw,
                                                                RustCallStatus *status)
{
    Out o = out_new();
    (void)status;
    put_bytes_str(&o, current_iso.data, current_iso.len);
    put_bytes_str(&o, raw.data, raw.len);
    rb_free(current_iso);
    rb_free(raw);
    return o.b;
}

/* The typed digits, as they were. */
EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_compose_e164(RustBuffer iso, RustBuffer national,
                                                                 RustCallStatus *status)
{
    (void)status;
    rb_free(iso);
    return national;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_countries_matching(RustBuffer query,
                                                                       RustCallStatus *status)
{
    (void)status;
    rb_free(query);
    return answer_empty_seq(); /* no countries */
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_country(RustBuffer iso, RustCallStatus *status)
{
    (void)status;
    rb_free(iso);
    return answer_none(); /* no country known */
}

/* PhoneCountry with nothing known: four empty strings. */
EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_default_country_from_languages(RustBuffer languages,
                                                                                   RustCallStatus *status)
{
    Out o = out_new();
    int i;
    (void)status;
    rb_free(languages);
    for (i = 0; i < 4; i++)
        put_str(&o, ""); /* Iso, Name, DialCode, Flag */
    return o.b;
}

/* The typed digits, as they were. */
EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_format_national(RustBuffer iso, RustBuffer raw,
                                                                    RustCallStatus *status)
{
    (void)status;
    rb_free(iso);
    return raw;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_phone_national_hint(RustBuffer iso, RustCallStatus *status)
{
    (void)status;
    rb_free(iso);
    return answer_empty_string();
}

/* DemoLocation: position 0,0 with no accuracy, and no places. */
EXPORT RustBuffer uniffi_fentelix_core_fn_func_demo_location(RustBuffer languages, RustCallStatus *status)
{
    Out o = out_new();
    (void)status;
    rb_free(languages);
    put_f64(&o, 0.0);
    put_f64(&o, 0.0);
    put_none(&o);
    put_no_places(&o);
    return o.b;
}

EXPORT RustBuffer uniffi_fentelix_core_fn_func_demo_plans(RustBuffer channel, RustBuffer current,
                                                         int32_t utc_offset_minutes, RustBuffer languages,
                                                         RustCallStatus *status)
{
    Out o = out_new();
    int32_t purchase = read_i32(channel, 0); /* PurchaseChannel: 1 Store, 2 Web, 3 Nothing */
    (void)utc_offset_minutes;
    (void)status;
    rb_free(channel);
    rb_free(current);
    rb_free(languages);
    put_unpaid_plans(&o, purchase >= 1 && purchase <= 3 ? purchase : 3);
    return o.b;
}

/* One DemoScreen, "chats", with the signed-out shell and no state of its own. */
EXPORT RustBuffer uniffi_fentelix_core_fn_func_demo_screens(int32_t utc_offset_minutes, RustBuffer languages,
                                                           RustCallStatus *status)
{
    Out o = out_new();
    (void)utc_offset_minutes;
    (void)status;
    rb_free(languages);
    put_i32(&o, 1);
    put_str(&o, "chats");
    put_signed_out_shell(&o);
    put_none(&o);
    return o.b;
}

EXPORT void uniffi_fentelix_core_fn_func_set_demo_pictures(RustBuffer dir, RustCallStatus *status)
{
    (void)status;
    rb_free(dir);
}

EXPORT int8_t uniffi_fentelix_core_fn_func_notification_retryable(RustBuffer message,
                                                                 RustCallStatus *status)
{
    (void)status;
    rb_free(message);
    return 0;
}

/* ---- Futures: the stand-in starts none -------------------------------------------------------- */
/* A poll is answered "ready" at once so nothing waits, and completing reports that there is no such
   future. */

static void no_future(RustCallStatus *status)
{
    set_panic(status, "fentelix_core stand-in: no such future");
}

#define FUTURE(sfx, T, ZERO)                                                                         \
    EXPORT void ffi_fentelix_core_rust_future_poll_##sfx(uint64_t handle,                           \
                                                         void (*callback)(uint64_t, int8_t),         \
                                                         uint64_t callback_data)                     \
    {                                                                                                \
        (void)handle;                                                                                \
        if (callback)                                                                                \
            callback(callback_data, 0);                                                              \
    }                                                                                                \
    EXPORT void ffi_fentelix_core_rust_future_cancel_##sfx(uint64_t handle) { (void)handle; }       \
    EXPORT void ffi_fentelix_core_rust_future_free_##sfx(uint64_t handle) { (void)handle; }         \
    EXPORT T ffi_fentelix_core_rust_future_complete_##sfx(uint64_t handle, RustCallStatus *status)  \
    {                                                                                                \
        (void)handle;                                                                                \
        no_future(status);                                                                           \
        return ZERO;                                                                                 \
    }

FUTURE(u8, uint8_t, 0)
FUTURE(i8, int8_t, 0)
FUTURE(u16, uint16_t, 0)
FUTURE(i16, int16_t, 0)
FUTURE(u32, uint32_t, 0)
FUTURE(i32, int32_t, 0)
FUTURE(u64, uint64_t, 0)
FUTURE(i64, int64_t, 0)
FUTURE(f32, float, 0.0f)
FUTURE(f64, double, 0.0)
FUTURE(rust_buffer, RustBuffer, rb_new(0))

EXPORT void ffi_fentelix_core_rust_future_poll_void(uint64_t handle, void (*callback)(uint64_t, int8_t),
                                                    uint64_t callback_data)
{
    (void)handle;
    if (callback)
        callback(callback_data, 0);
}

EXPORT void ffi_fentelix_core_rust_future_cancel_void(uint64_t handle)
{
    (void)handle;
}

EXPORT void ffi_fentelix_core_rust_future_free_void(uint64_t handle)
{
    (void)handle;
}

EXPORT void ffi_fentelix_core_rust_future_complete_void(uint64_t handle, RustCallStatus *status)
{
    (void)handle;
    no_future(status);
}
