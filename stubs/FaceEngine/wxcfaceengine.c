/* Stand-in for the phone's native face engine (libwxcfaceengine), which SWFacePlus reaches with DllImport.
 * There is no camera tracking here: the engine keeps each user's last face vector as it is handed in, and
 * wxcface_stub_camera_frame plays the phone's camera, handing the own face to the registered callback.
 * A C# bool is a 4-byte int here. */
#include <pthread.h>
#include <string.h>

typedef void (*face_callback)(const unsigned char *data, int len, int errCode);

/* The output channels, named as SWFacePlusController maps them. */
static const char *channels[] = {
    "Mix::MouthOpen", "Mix::MouthUp", "Mix::MouthDown", "Mix::Smile_Left", "Mix::Smile_Right",
    "Mix::OuterBrowsDown_Left", "Mix::OuterBrowsDown_Right", "Mix::UpperLipUp_Left", "Mix::UpperLipUp_Right",
    "Mix::MouthNarrow_Left", "Mix::MouthNarrow_Right", "Mix::Frown_Left", "Mix::Frown_Right",
    "Mix::OuterBrowsUp_Left", "Mix::OuterBrowsUp_Right", "Mix::InnerBrowsUp_Left", "Mix::InnerBrowsUp_Right",
    "Mix::LowerLipIn", "Mix::LowerLipOut", "Mix::Midmouth_Left", "Mix::Midmouth_Right",
    "Mix::UpperLipIn", "Mix::UpperLipOut", "Mix::Jaw_Left", "Mix::Jaw_Right",
    "Mix::LeftEyeOpen", "Mix::RightEyeOpen", "Mix::LeftEyeSquint", "Mix::RightEyeSquint",
    "Mix::MouthWide_Left", "Mix::MouthWide_Right", "Mix::TongueOut",
    "Head_Joint::Rotation_X", "Head_Joint::Rotation_Y", "Head_Joint::Rotation_Z",
    "Left_Eye_Joint::Rotation_X", "Left_Eye_Joint::Rotation_Y",
    "Body_Joint::Rotation_X", "Body_Joint::Rotation_Y", "Body_Joint::Rotation_Z",
};
#define CHANNELS ((int)(sizeof(channels) / sizeof(channels[0])))
#define USERS 64

/* Each user's last remote (live) and realtime vector. */
static struct user {
    int uuid, has_remote, has_realtime;
    float remote[CHANNELS], realtime[CHANNELS];
} users[USERS];

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int running;
static face_callback local_callback, realtime_callback;

/* The user's slot; with add, a free one is taken when the user has none. Called under the lock. */
static struct user *find(int uuid, int add)
{
    struct user *free_slot = 0;
    for (int i = 0; i < USERS; i++) {
        if (users[i].uuid == uuid) return &users[i];
        if (!free_slot && users[i].uuid == 0) free_slot = &users[i];
    }
    if (add && free_slot) free_slot->uuid = uuid;
    return add ? free_slot : 0;
}

const char *faceplus_get_error_message(void) { return running ? "ExpErrorOK" : "ExpErrorNotInit"; }

int faceplus_init(const char *video_source) { (void)video_source; running = 1; return 1; }

int faceplus_teardown(int isSync)
{
    (void)isSync;
    pthread_mutex_lock(&lock);
    running = 0;
    local_callback = realtime_callback = 0;
    memset(users, 0, sizeof users);
    pthread_mutex_unlock(&lock);
    return 1;
}

int faceplus_output_channels_count(void) { return CHANNELS; }

const char *faceplus_output_channel_name(int index) { return index >= 0 && index < CHANNELS ? channels[index] : 0; }

static int keep(int uuid, const float *data, int realtime)
{
    if (!data) return 0;
    pthread_mutex_lock(&lock);
    struct user *u = find(uuid, 1);
    if (u) {
        memcpy(realtime ? u->realtime : u->remote, data, sizeof u->remote);
        if (realtime) u->has_realtime = 1; else u->has_remote = 1;
    }
    pthread_mutex_unlock(&lock);
    return u != 0;
}

static int copy_out(int uuid, float *vector, int realtime)
{
    pthread_mutex_lock(&lock);
    struct user *u = find(uuid, 0);
    int held = u && (realtime ? u->has_realtime : u->has_remote);
    if (held && vector) memcpy(vector, realtime ? u->realtime : u->remote, sizeof u->remote);
    pthread_mutex_unlock(&lock);
    return held;
}

int wxcface_on_recv_remote_face(int uuid, const float *data, int errCode) { (void)errCode; return keep(uuid, data, 0); }

int wxcface_on_recv_realtime_face(int uuid, const float *data, int errCode) { (void)errCode; return keep(uuid, data, 1); }

int faceplus_current_output_vector(int uuid, float *vector) { return copy_out(uuid, vector, 0); }

int faceplus_current_realtime_vector(int uuid, float *vector) { return copy_out(uuid, vector, 1); }

int faceplus_is_realtime_ready(int uuid) { return copy_out(uuid, 0, 1); }

int wxcface_on_realtime_member_exit(int uuid)
{
    pthread_mutex_lock(&lock);
    struct user *u = find(uuid, 0);
    if (u) {
        u->has_realtime = 0;
        if (!u->has_remote) u->uuid = 0;
    }
    pthread_mutex_unlock(&lock);
    return 1;
}

int wxcface_set_local_face_callback(face_callback callback) { local_callback = callback; return 1; }

int wxcface_set_realtime_face_callback(face_callback callback) { realtime_callback = callback; return 1; }

/* The camera: hands the own face's channel values (the bytes of the floats) to the callbacks that are set. */
void wxcface_stub_camera_frame(const unsigned char *data, int len)
{
    face_callback local = local_callback, realtime = realtime_callback;
    if (local) local(data, len, 0);
    if (realtime) realtime(data, len, 0);
}
