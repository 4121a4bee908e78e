// The program's dialogs, views and controls, sized for the raw offsets their code reads.
using System.Runtime.InteropServices;

namespace PageMaster;

/// <summary>
/// These structs have no fields. Size alone fixes sizeof and the span that the raw pointer offsets
/// index, so every offset the code reads must stay below it. CCPSink's 64 must match the size given
/// to its runtime class in the message maps.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CCPSink { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CChildView { }
/// <summary>
/// Its map handles left-button down and mouse move. The state those handlers share lives in the
/// static m_ccbGlobalState, not inside these 92 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 92)] internal unsafe struct CColoredCheckBox { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CCtrlFind { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CCtrlToolbarEdit { }
[StructLayout(LayoutKind.Sequential, Size = 368)] internal unsafe struct CDlgAboutBox { }
[StructLayout(LayoutKind.Sequential, Size = 564)] internal unsafe struct CDlgActivateViaInternet { }
/// <summary>
/// The selection at +120 is an index. A negative value is set to 0 before UpdateData shows the
/// fields, so the dialog always starts on the first option.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgActivateViaPhone { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgAddServer { }
[StructLayout(LayoutKind.Sequential, Size = 1248)] internal unsafe struct CDlgCCProperties { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgCallComplete { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgConnectionProgress { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgDTMFProps { }
[StructLayout(LayoutKind.Sequential, Size = 564)] internal unsafe struct CDlgDeactivateViaInternet { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgDeactivateViaPhone { }
[StructLayout(LayoutKind.Sequential, Size = 1568)] internal unsafe struct CDlgDeviceProperties { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgFieldChooser { }
[StructLayout(LayoutKind.Sequential, Size = 1232)] internal unsafe struct CDlgGroupMembership { }
[StructLayout(LayoutKind.Sequential, Size = 2752)] internal unsafe struct CDlgGroupProperties { }
/// <summary>
/// The offsets read from this dialog run from +124 up to the check flag at +808. The 896 bytes keep
/// +808's four bytes in range.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 896)] internal unsafe struct CDlgMessagePrompt { }
[StructLayout(LayoutKind.Sequential, Size = 2344)] internal unsafe struct CDlgMessageRecipients { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgPassword { }
/// <summary>
/// The length of the text held at +404 is written as a string into +376. Both offsets lie within
/// the 912 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 912)] internal unsafe struct CDlgPreDefinedMessages { }
[StructLayout(LayoutKind.Sequential, Size = 800)] internal unsafe struct CDlgPreferences { }
[StructLayout(LayoutKind.Sequential, Size = 1304)] internal unsafe struct CDlgPreferencesConnectivity { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgPreferencesContent { }
[StructLayout(LayoutKind.Sequential, Size = 1976)] internal unsafe struct CDlgPreferencesDatabase { }
/// <summary>
/// Its start is cast to a CPropertyPage to mark the page modified, so the property page must begin
/// at offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 776)] internal unsafe struct CDlgPreferencesLogging { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgPreferencesOptions { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgProductActivation { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgProductEvaluation { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgProductLicensing { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgSMPPProps { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgSMTPProps { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgSNPPProps { }
[StructLayout(LayoutKind.Sequential, Size = 1092)] internal unsafe struct CDlgScheduleDelivery { }
[StructLayout(LayoutKind.Sequential, Size = 628)] internal unsafe struct CDlgSelectProtocol { }
[StructLayout(LayoutKind.Sequential, Size = 476)] internal unsafe struct CDlgServiceProviderProperties { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgTAPProps { }
[StructLayout(LayoutKind.Sequential, Size = 204)] internal unsafe struct CDlgValidatePassword { }
/// <summary>
/// The shortcut table is looked up at +2532, which leaves 12 bytes before the 2544-byte end.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2544)] internal unsafe struct CDlgViewDevices { }
/// <summary>
/// +120 holds the report control that is redrawn after a column click. Control 1081 sends that
/// click notification.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1232)] internal unsafe struct CDlgViewScheduledMessages { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CDlgWCTPProps { }
