/* Stand-in for the Windows DLLs behind the DllImports of src/Module1.DialogsAndControls.cs (user32, kernel32, mfc80u):
   each export calls the managed stand-in that the program registers at start (stubs/Native.cs).
   msvcr80's _mbschr is mapped to libc's strchr in PageMaster.exe.config. */
typedef int (*rect_fn)(void *, void *);
typedef int (*handle_fn)(int);
typedef void (*throw_fn)(void);

static rect_fn get_window_rect;
static handle_fn destroy_icon, set_event;
static throw_fn throw_invalid_arg;

void pm_register(rect_fn rect, handle_fn icon, handle_fn event, throw_fn invalid_arg)
{
    get_window_rect = rect;
    destroy_icon = icon;
    set_event = event;
    throw_invalid_arg = invalid_arg;
}

int GetWindowRect(void *hwnd, void *rect) { return get_window_rect(hwnd, rect); }
int DestroyIcon(int icon) { return destroy_icon(icon); }
int SetEvent(int event) { return set_event(event); }
void AfxThrowInvalidArgException(void) { throw_invalid_arg(); }
