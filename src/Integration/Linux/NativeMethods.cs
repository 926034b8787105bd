/*
 * Declares P/Invoke bindings to the libcspi accessibility library, together with managed mirrors
 * of its enumerations, for walking desktops and accessible objects on Linux. SPI_init and SPI_exit
 * bracket a session. Desktops are fetched by index, and each object's children are reached through
 * Accessible_getChildCount and Accessible_getChildAtIndex. Names and role names are then read from
 * each object, and SPI_unref and SPI_freeString take back object and string pointers.
 */
namespace HandyOutliner.Integration.Linux
{
  using System.Runtime.InteropServices;
  using System;

  internal class NativeMethods
  {
    /// <summary>
    /// Members without explicit values number from 0 in declaration order, so the order in each
    /// enum here must match the native enum for values passed across the boundary.
    /// </summary>
    public enum AccessibleCollectionMatchType
    {
      SPI_COLLECTION_MATCH_INVALID,
      SPI_COLLECTION_MATCH_ALL,
      SPI_COLLECTION_MATCH_ANY,
      SPI_COLLECTION_MATCH_NONE,
      SPI_COLLECTION_MATCH_EMPTY,
      /// <summary>
      /// LAST_DEFINED is 5, the number of members before it.
      /// </summary>
      SPI_COLLECTION_MATCH_LAST_DEFINED
    }

    public enum AccessibleCoordType
    {
      SPI_COORD_TYPE_SCREEN,
      SPI_COORD_TYPE_WINDOW
    }

    public enum AccessibleKeyListenerSyncType
    {
      SPI_KEYLISTENER_NOSYNC,
      SPI_KEYLISTENER_SYNCHRONOUS,
      SPI_KEYLISTENER_CANCONSUME,
      /// <summary>
      /// The explicit 4 makes this enum's values 0, 1, 2 and 4.
      /// </summary>
      SPI_KEYLISTENER_ALL_WINDOWS = 4
    }

    public enum AccessibleKeySynthType
    {
      SPI_KEY_PRESS,
      SPI_KEY_RELEASE,
      SPI_KEY_PRESSRELEASE,
      SPI_KEY_SYM,
      SPI_KEY_STRING
    }
    
    public enum AccessibleRelationType
    {
      SPI_RELATION_NULL,
      SPI_RELATION_LABEL_FOR,
      SPI_RELATION_LABELED_BY,
      SPI_RELATION_CONTROLLER_FOR,
      SPI_RELATION_CONTROLLED_BY,
      SPI_RELATION_MEMBER_OF,
      SPI_RELATION_NODE_CHILD_OF,
      SPI_RELATION_EXTENDED,
      SPI_RELATION_FLOWS_TO,
      SPI_RELATION_FLOWS_FROM,
      SPI_RELATION_SUBWINDOW_OF,
      SPI_RELATION_EMBEDS,
      SPI_RELATION_EMBEDDED_BY,
      SPI_RELATION_POPUP_FOR,
      SPI_RELATION_PARENT_WINDOW_OF,
      SPI_RELATION_DESCRIPTION_FOR,
      SPI_RELATION_DESCRIBED_BY,
      SPI_RELATION_NODE_PARENT_OF,
      /// <summary>
      /// LAST_DEFINED is 18, the number of members before it.
      /// </summary>
      SPI_RELATION_LAST_DEFINED
    }
    
    /// <summary>
    /// Roles are passed by number, so inserting or reordering a member shifts every later role; for
    /// example SPI_ROLE_CHECK_BOX is 7.
    /// </summary>
    public enum AccessibleRole
    {
      SPI_ROLE_INVALID,
      SPI_ROLE_ACCEL_LABEL,
      SPI_ROLE_ALERT,
      SPI_ROLE_ANIMATION,
      SPI_ROLE_ARROW,
      SPI_ROLE_CALENDAR,
      SPI_ROLE_CANVAS,
      SPI_ROLE_CHECK_BOX,
      SPI_ROLE_CHECK_MENU_ITEM,
      SPI_ROLE_COLOR_CHOOSER,
      SPI_ROLE_COLUMN_HEADER,
      SPI_ROLE_COMBO_BOX,
      SPI_ROLE_DATE_EDITOR,
      SPI_ROLE_DESKTOP_ICON,
      SPI_ROLE_DESKTOP_FRAME,
      SPI_ROLE_DIAL,
      SPI_ROLE_DIALOG,
      SPI_ROLE_DIRECTORY_PANE,
      SPI_ROLE_DRAWING_AREA,
      SPI_ROLE_FILE_CHOOSER,
      SPI_ROLE_FILLER,
      SPI_ROLE_FONT_CHOOSER,
      SPI_ROLE_FRAME,
      SPI_ROLE_GLASS_PANE,
      SPI_ROLE_HTML_CONTAINER,
      SPI_ROLE_ICON,
      SPI_ROLE_IMAGE,
      SPI_ROLE_INTERNAL_FRAME,
      SPI_ROLE_LABEL,
      SPI_ROLE_LAYERED_PANE,
      SPI_ROLE_LIST,
      SPI_ROLE_LIST_ITEM,
      SPI_ROLE_MENU,
      SPI_ROLE_MENU_BAR,
      SPI_ROLE_MENU_ITEM,
      SPI_ROLE_OPTION_PANE,
      SPI_ROLE_PAGE_TAB,
      SPI_ROLE_PAGE_TAB_LIST,
      SPI_ROLE_PANEL,
      SPI_ROLE_PASSWORD_TEXT,
      SPI_ROLE_POPUP_MENU,
      SPI_ROLE_PROGRESS_BAR,
      SPI_ROLE_PUSH_BUTTON,
      SPI_ROLE_RADIO_BUTTON,
      SPI_ROLE_RADIO_MENU_ITEM,
      SPI_ROLE_ROOT_PANE,
      SPI_ROLE_ROW_HEADER,
      SPI_ROLE_SCROLL_BAR,
      SPI_ROLE_SCROLL_PANE,
      SPI_ROLE_SEPARATOR,
      SPI_ROLE_SLIDER,
      SPI_ROLE_SPIN_BUTTON,
      SPI_ROLE_SPLIT_PANE,
      SPI_ROLE_STATUS_BAR,
      SPI_ROLE_TABLE,
      SPI_ROLE_TABLE_CELL,
      SPI_ROLE_TABLE_COLUMN_HEADER,
      SPI_ROLE_TABLE_ROW_HEADER,
      SPI_ROLE_TEAROFF_MENU_ITEM,
      SPI_ROLE_TERMINAL,
      SPI_ROLE_TEXT,
      SPI_ROLE_TOGGLE_BUTTON,
      SPI_ROLE_TOOL_BAR,
      SPI_ROLE_TOOL_TIP,
      SPI_ROLE_TREE,
      SPI_ROLE_TREE_TABLE,
      SPI_ROLE_UNKNOWN,
      SPI_ROLE_VIEWPORT,
      SPI_ROLE_WINDOW,
      SPI_ROLE_EXTENDED,
      SPI_ROLE_HEADER,
      SPI_ROLE_FOOTER,
      SPI_ROLE_PARAGRAPH,
      SPI_ROLE_RULER,
      SPI_ROLE_APPLICATION,
      SPI_ROLE_AUTOCOMPLETE,
      SPI_ROLE_EDITBAR,
      SPI_ROLE_EMBEDDED,
      SPI_ROLE_ENTRY,
      SPI_ROLE_CHART,
      SPI_ROLE_CAPTION,
      SPI_ROLE_DOCUMENT_FRAME,
      SPI_ROLE_HEADING,
      SPI_ROLE_PAGE,
      SPI_ROLE_SECTION,
      SPI_ROLE_FORM,
      SPI_ROLE_REDUNDANT_OBJECT,
      SPI_ROLE_LINK,
      SPI_ROLE_INPUT_METHOD_WINDOW,
      /// <summary>
      /// LAST_DEFINED is 89, the number of members before it.
      /// </summary>
      SPI_ROLE_LAST_DEFINED
    }
    
    public enum AccessibleState
    {
      SPI_STATE_INVALID,
      SPI_STATE_ACTIVE,
      SPI_STATE_ARMED,
      SPI_STATE_BUSY,
      SPI_STATE_CHECKED,
      SPI_STATE_COLLAPSED,
      SPI_STATE_DEFUNCT,
      SPI_STATE_EDITABLE,
      SPI_STATE_ENABLED,
      SPI_STATE_EXPANDABLE,
      SPI_STATE_EXPANDED,
      SPI_STATE_FOCUSABLE,
      SPI_STATE_FOCUSED,
      SPI_STATE_HORIZONTAL,
      SPI_STATE_ICONIFIED,
      SPI_STATE_MODAL,
      SPI_STATE_MULTI_LINE,
      SPI_STATE_MULTISELECTABLE,
      SPI_STATE_OPAQUE,
      SPI_STATE_PRESSED,
      SPI_STATE_RESIZABLE,
      SPI_STATE_SELECTABLE,
      SPI_STATE_SELECTED,
      SPI_STATE_SENSITIVE,
      SPI_STATE_SHOWING,
      SPI_STATE_SINGLE_LINE,
      SPI_STATE_STALE,
      SPI_STATE_TRANSIENT,
      SPI_STATE_VERTICAL,
      SPI_STATE_VISIBLE,
      SPI_STATE_MANAGES_DESCENDANTS,
      SPI_STATE_INDETERMINATE,
      SPI_STATE_TRUNCATED,
      SPI_STATE_REQUIRED,
      SPI_STATE_INVALID_ENTRY,
      SPI_STATE_SUPPORTS_AUTOCOMPLETION,
      SPI_STATE_SELECTABLE_TEXT,
      SPI_STATE_IS_DEFAULT,
      SPI_STATE_VISITED,
      /// <summary>
      /// LAST_DEFINED is 39, the number of members before it.
      /// </summary>
      SPI_STATE_LAST_DEFINED
    }

    public enum AccessibleStreamableContentSeekType
    {
      /// <summary>
      /// SET, CUR and END take the values 0, 1 and 2.
      /// </summary>
      SPI_STREAM_SEEK_SET,
      SPI_STREAM_SEEK_CUR,
      SPI_STREAM_SEEK_END
    }

    public enum AccessibleTextBoundaryType
    {
      SPI_TEXT_BOUNDARY_CHAR,
      SPI_TEXT_BOUNDARY_CURSOR_POS,
      SPI_TEXT_BOUNDARY_WORD_START,
      SPI_TEXT_BOUNDARY_WORD_END,
      SPI_TEXT_BOUNDARY_SENTENCE_START,
      SPI_TEXT_BOUNDARY_SENTENCE_END,
      SPI_TEXT_BOUNDARY_LINE_START,
      SPI_TEXT_BOUNDARY_LINE_END,
      SPI_TEXT_BOUNDARY_ATTRIBUTE_RANGE
    }
    
    public enum AccessibleTextClipType
    {
      SPI_TEXT_CLIP_NONE,
      SPI_TEXT_CLIP_MIN,
      SPI_TEXT_CLIP_MAX,
      SPI_TEXT_CLIP_BOTH
    }




    /// <summary>
    /// Each import binds by entry point name in libcspi when first called, so a missing library
    /// surfaces as DllNotFoundException at that call rather than at startup.
    /// </summary>
    [DllImport("libcspi")]
    public static extern void SPI_init(); 


    [DllImport("libcspi")]
    public static extern void SPI_event_main();

    [DllImport("libcspi")]
    public static extern void SPI_exit(); 

    /// <summary>
    /// Takes a raw pointer, matching the IntPtr that Accessible_getName returns.
    /// </summary>
    [DllImport("libcspi")]
    public static extern void SPI_freeString(IntPtr s); 

    [DllImport("libcspi")]
    public static extern void SPI_unref(IntPtr o); 

    [DllImport("libcspi")]
    public static extern int SPI_getDesktopCount(); 

    /// <summary>
    /// Desktops are addressed by an int index, with SPI_getDesktopCount giving how many there are.
    /// </summary>
    [DllImport("libcspi")]
    public static extern IntPtr SPI_getDesktop(int i); 

    /// <summary>
    /// Returns the name as a raw pointer instead of a marshalled string, so the caller converts it,
    /// for example with Marshal.PtrToStringAnsi, and can hand the same pointer to SPI_freeString.
    /// </summary>
    [DllImport("libcspi")]
    public static extern IntPtr Accessible_getName(IntPtr accessible);

    /// <summary>
    /// Unlike Accessible_getName, the result is marshalled into a managed string from an ANSI C
    /// string, so no pointer is left for the caller to release.
    /// </summary>
    [DllImport("libcspi")]
    [return: MarshalAs(UnmanagedType.LPStr)]
    public static extern string Accessible_getRoleName(IntPtr accessible);

    [DllImport("libcspi")]
    public static extern int Accessible_getChildCount(IntPtr accessible);

    /// <summary>
    /// Child indices pair with Accessible_getChildCount, and the result is an object pointer like
    /// those from SPI_getDesktop.
    /// </summary>
    [DllImport("libcspi")]
    public static extern IntPtr Accessible_getChildAtIndex(IntPtr accessible, int i);

    /// <summary>
    /// The enum is passed as its underlying int, so AccessibleRole member values must line up with
    /// the native role numbers.
    /// </summary>
    [DllImport("libcspi")]
    [return: MarshalAs(UnmanagedType.LPStr)]
    public static extern string AccessibleRole_getName(AccessibleRole role);
  }
}
