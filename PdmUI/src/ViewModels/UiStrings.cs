/*
 * Holds all user-facing interface text as one immutable object per language, built once in the
 * static fields Fa, En and Ar. For maps a UiLang value to one of these shared objects and falls
 * back to Fa for anything other than En or Ar. The rest of the UI then reads labels as ordinary
 * properties of whichever table it was given. Three instance methods turn raw strings from the
 * download service into text from that same table: StatusLabel handles download states,
 * FailureLabel handles failure codes and FileOpMessage handles file-operation errors.
 */
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

/// <summary>Interface strings for each UI language.</summary>
public sealed class UiStrings
{
    /// <summary>
    /// Every text property from here on is declared required with an init accessor. Each of the
    /// three tables below must assign it inside its object initializer, or the build fails. A new
    /// label therefore always needs a value in Fa, En and Ar together. Once an initializer
    /// finishes, no property can be reassigned, so the shared tables stay fixed for the life of the
    /// process. AppName holds the program name written in each table's own script.
    /// </summary>
    public required string AppName { get; init; }
    /// <summary>
    /// The same literal is stored in all three tables and is not read from assembly metadata.
    /// Changing it means editing three values by hand and keeping them in step.
    /// </summary>
    public required string Ver { get; init; }
    /// <summary>
    /// WinClose and the later Close property hold the same word in every table, but they are
    /// separate properties. Rewording one leaves the other untouched.
    /// </summary>
    public required string WinMin { get; init; }
    public required string WinMax { get; init; }
    public required string WinClose { get; init; }
    /// <summary>
    /// Short caption for adding a link. MAddUrl, AuTitle and StartNow cover nearby wording as
    /// independent properties, so a change here does not carry over to them.
    /// </summary>
    public required string AddUrl { get; init; }
    /// <summary>
    /// Remove stands apart from CmRemove, RemoveTitle and BulkRemove, which carry their own
    /// remove-from-list wording. None of these is derived from another.
    /// </summary>
    public required string Resume { get; init; }
    public required string Stop { get; init; }
    public required string StopAll { get; init; }
    /// <summary>
    /// Options names the settings entry point here. The settings window title is the separate
    /// StTitle, which reads differently in En.
    /// </summary>
    public required string Remove { get; init; }
    public required string Options { get; init; }
    /// <summary>
    /// Every table ends this prompt with a single ellipsis character rather than three full stops.
    /// That matches the other ellipsis-bearing labels such as MAddUrl and SvBrowse.
    /// </summary>
    public required string Search { get; init; }
    /// <summary>
    /// En writes these group headings in capitals inside the literals themselves, so upper-casing
    /// is part of the data, not a style. Fa and Ar have no letter case, so any casing change
    /// concerns only the En values.
    /// </summary>
    public required string StatusGroup { get; init; }
    public required string CatGroup { get; init; }
    /// <summary>
    /// Scheduler and ScTitle hold the same text in En but are separate properties. Each can be
    /// reworded without affecting the other.
    /// </summary>
    public required string Scheduler { get; init; }
    public required string About { get; init; }
    /// <summary>
    /// Filter names for the download list by completion state. They are distinct from the
    /// per-download status words that StatusLabel returns, such as Completed.
    /// </summary>
    public required string All { get; init; }
    public required string Unfinished { get; init; }
    public required string Finished { get; init; }
    /// <summary>
    /// The five category names are fixed per table. Nothing in this class links them to file
    /// extensions or folders, so a new category needs a new required property and a value in all
    /// three tables.
    /// </summary>
    public required string Compressed { get; init; }
    public required string Documents { get; init; }
    public required string Music { get; init; }
    public required string Programs { get; init; }
    public required string Video { get; init; }
    /// <summary>
    /// Column headers, written in capitals inside the En literals. ColQ is a single letter in En
    /// and Ar and a short word in Fa. ColDate's text speaks of the last attempt rather than a
    /// creation date in every table.
    /// </summary>
    public required string ColName { get; init; }
    public required string ColSize { get; init; }
    public required string ColStatus { get; init; }
    public required string ColSpeed { get; init; }
    public required string ColEta { get; init; }
    public required string ColQ { get; init; }
    public required string ColDate { get; init; }
    /// <summary>
    /// These six properties are what StatusLabel returns for the service's status strings. A
    /// "failed" status becomes Error, which is why no property is named Failed. In En, Downloading
    /// holds the word Receiving, so that is the text StatusLabel gives for "downloading" when the
    /// En table is in use.
    /// </summary>
    public required string Downloading { get; init; }
    public required string Completed { get; init; }
    public required string Paused { get; init; }
    public required string Queued { get; init; }
    public required string Error { get; init; }
    public required string Cancelled { get; init; }
    /// <summary>
    /// Lower-case in En, unlike the capitalised status words above. InQueue and Queued hold the
    /// same literal in Fa and in Ar, yet they stay separate properties, so changing one does not
    /// change the other.
    /// </summary>
    public required string Active { get; init; }
    public required string Done { get; init; }
    public required string InQueue { get; init; }
    /// <summary>
    /// A single sentence with no placeholder slots, used as the empty-list message.
    /// </summary>
    public required string Empty { get; init; }
    /// <summary>
    /// Menu headings and menu items begin here. Items that end with an ellipsis character, such as
    /// MAddUrl, MCustomColumns and MEnterKey, do so in all three tables, so the marker stays
    /// consistent across languages.
    /// </summary>
    public required string MFile { get; init; }
    public required string MDownloads { get; init; }
    public required string MView { get; init; }
    public required string MHelp { get; init; }
    public required string MReg { get; init; }
    /// <summary>
    /// MPauseAll, MStopAll and StopAll are three distinct properties. In Fa, MPauseAll and StopAll
    /// even share a literal, but changing one does not change the other.
    /// </summary>
    public required string MPauseAll { get; init; }
    public required string MResumeAll { get; init; }
    /// <summary>
    /// MStartQ and MStopQ are separate from ScStartNow, ScStopNow and ScStartQueue. In En the menu
    /// forms capitalise Queue and the scheduler forms do not.
    /// </summary>
    public required string MStartQ { get; init; }
    public required string MStopQ { get; init; }
    public required string MAddUrl { get; init; }
    public required string MExit { get; init; }
    /// <summary>
    /// View-menu toggles. Each is plain text with no format slot, so nothing beyond the literal
    /// reaches the screen.
    /// </summary>
    public required string MDarkMode { get; init; }
    public required string MHideCats { get; init; }
    public required string MArrange { get; init; }
    public required string MToolbar { get; init; }
    public required string MTray { get; init; }
    public required string MCustomColumns { get; init; }
    public required string MFont { get; init; }
    /// <summary>
    /// MLang is only the menu caption. Switching language happens through For, which hands back a
    /// whole different table rather than changing this one.
    /// </summary>
    public required string MLang { get; init; }
    public required string MAbout { get; init; }
    public required string MHelpTopics { get; init; }
    /// <summary>
    /// MEnterKey and MBuy are captions only. This class holds no licence state or behaviour for
    /// them.
    /// </summary>
    public required string MEnterKey { get; init; }
    public required string MBuy { get; init; }
    /// <summary>
    /// Sort choices. In Fa and Ar they hold exactly the same words as ColName, ColSize and
    /// ColStatus. In En the column headers are capitalised while these are not, so keeping them as
    /// separate properties lets En differ in case.
    /// </summary>
    public required string MByName { get; init; }
    public required string MBySize { get; init; }
    public required string MByStatus { get; init; }
    /// <summary>
    /// Bare option words for show/hide and three size steps. They carry no context of their own, so
    /// whatever displays them supplies the heading they sit under.
    /// </summary>
    public required string MShow { get; init; }
    public required string MHide { get; init; }
    public required string MSmall { get; init; }
    public required string MNormal { get; init; }
    public required string MLarge { get; init; }
    public required string MStopAll { get; init; }
    public required string MDelDone { get; init; }
    public required string MFind { get; init; }
    public required string MFindNext { get; init; }
    public required string MSpeedLimit { get; init; }
    /// <summary>
    /// Texts of the add-download dialog. AuTitle repeats MAddUrl's meaning without the trailing
    /// ellipsis, as a separate property.
    /// </summary>
    public required string AuTitle { get; init; }
    public required string AuSub { get; init; }
    public required string AuAddr { get; init; }
    public required string AuCat { get; init; }
    /// <summary>
    /// AuAuth marks the credential fields as optional in every table. This class stores only the
    /// captions and holds no credentials itself.
    /// </summary>
    public required string AuAuth { get; init; }
    public required string AuUser { get; init; }
    public required string AuPass { get; init; }
    /// <summary>
    /// AuQueue is the checkbox-style sentence and AuAddToQueue the short action caption. They are
    /// separate so each can fit its own control.
    /// </summary>
    public required string AuQueue { get; init; }
    public required string AuAddToQueue { get; init; }
    /// <summary>
    /// Message texts only: this class performs no URL check. The sample address inside AuErrInvalid
    /// is identical in all three tables. AuErrScheme names the two accepted schemes in Latin
    /// letters everywhere.
    /// </summary>
    public required string AuErrInvalid { get; init; }
    public required string AuErrScheme { get; init; }
    /// <summary>
    /// Generic dialog buttons. StartNow, CaptureConfirm and CmStart hold the same literal in Fa and
    /// in En, yet each is read separately, so a rewording must be repeated wherever the same text
    /// is wanted.
    /// </summary>
    public required string StartNow { get; init; }
    public required string Later { get; init; }
    public required string Cancel { get; init; }
    /// <summary>
    /// About-box texts come as a heading followed by a D-suffixed description. Each heading has
    /// exactly one matching description, and the pairs are assigned next to each other in every
    /// table.
    /// </summary>
    public required string AbTagline { get; init; }
    /// <summary>
    /// The multiplier in AbFast is a fixed literal in each table, written with Persian digits in
    /// Fa. It is not computed from any connection setting such as StMaxConnections.
    /// </summary>
    public required string AbFast { get; init; }
    public required string AbFastD { get; init; }
    public required string AbResume { get; init; }
    public required string AbResumeD { get; init; }
    public required string AbGrab { get; init; }
    public required string AbGrabD { get; init; }
    public required string AbSecure { get; init; }
    public required string AbSecureD { get; init; }
    /// <summary>
    /// Channel names for the updater. They sit among the About texts in the declarations, but
    /// placement among properties has no effect on behaviour or on the order of initialisation that
    /// matters.
    /// </summary>
    public required string UpdChannelStable { get; init; }
    public required string UpdChannelBeta { get; init; }
    public required string AbCopy { get; init; }
    public required string AbWebsite { get; init; }
    /// <summary>
    /// Scheduler-window heading and subtitle. The wider scheduler group continues further down,
    /// from ScTime onwards.
    /// </summary>
    public required string ScTitle { get; init; }
    public required string ScSub { get; init; }
    public required string ScQueueTitle { get; init; }
    public required string ScAddQueue { get; init; }
    /// <summary>
    /// Title and body for the case where the download service could not be started. The body asks
    /// the user to try again, which goes with the Retry caption that follows.
    /// </summary>
    public required string DaemonDownTitle { get; init; }
    public required string DaemonDownBody { get; init; }
    /// <summary>
    /// Retry is the generic caption. UpdRetry and CmRetryNow are separate texts for update and
    /// per-download retries. Reconnecting and Preparing end with an ellipsis character to mark a
    /// wait in progress.
    /// </summary>
    public required string Retry { get; init; }
    public required string Reconnecting { get; init; }
    public required string Preparing { get; init; }
    /// <summary>
    /// Captions for a link captured from the browser. CaptureConfirm holds the same literal as
    /// StartNow in Fa and in En, but is read separately.
    /// </summary>
    public required string CaptureTitle { get; init; }
    public required string CaptureConfirm { get; init; }
    public required string CaptureDismiss { get; init; }
    /// <summary>
    /// Texts of the captured-file dialog. CapCategory and AuCat hold the same word in each table as
    /// independent properties.
    /// </summary>
    public required string CapDlgTitle { get; init; }
    public required string CapUrl { get; init; }
    public required string CapCategory { get; init; }
    public required string CapSaveAs { get; init; }
    /// <summary>
    /// CapRememberPath is only a caption. Any remembering of paths per category happens outside
    /// this class.
    /// </summary>
    public required string CapRememberPath { get; init; }
    public required string CapNotes { get; init; }
    public required string CapLater { get; init; }
    /// <summary>
    /// A plain word used for a size that is not known. It is not a format string, so it is shown as
    /// it stands instead of a formatted byte count.
    /// </summary>
    public required string CapSizeUnknown { get; init; }
    /// <summary>
    /// FmLoading ends with an ellipsis character in every table to mark that formats are still
    /// being fetched.
    /// </summary>
    public required string FmQuality { get; init; }
    public required string FmLoading { get; init; }
    /// <summary>
    /// Progress-window texts. ProgMerging ends with an ellipsis character because it describes an
    /// operation in progress.
    /// </summary>
    public required string ProgFragments { get; init; }
    public required string ProgMerging { get; init; }
    public required string ProgHide { get; init; }
    public required string ProgOpenFolder { get; init; }
    /// <summary>
    /// ProgQueueSuspended and ProgResumeQueue pair a state sentence with its matching action
    /// caption.
    /// </summary>
    public required string ProgQueueSuspended { get; init; }
    public required string ProgResumeQueue { get; init; }
    public required string ProgStartNow { get; init; }
    public required string ProgWaitingSlot { get; init; }
    public required string ProgRestart { get; init; }
    /// <summary>
    /// A single sentence covers both the lack of resume and the lack of multiple connections. The
    /// text is the same idea in all three tables.
    /// </summary>
    public required string ProgNoRange { get; init; }
    /// <summary>
    /// Tab captions of the progress window. PgTabLimit holds the same text as MSpeedLimit in Ar,
    /// yet the two are separate properties.
    /// </summary>
    public required string PgTabStatus { get; init; }
    public required string PgTabLimit { get; init; }
    public required string PgTabDone { get; init; }
    /// <summary>
    /// SlUnit holds the unit written next to speed values. Fa and En share the same Latin literal,
    /// while Ar has its own abbreviation.
    /// </summary>
    public required string SlCurrent { get; init; }
    public required string SlUse { get; init; }
    public required string SlMax { get; init; }
    public required string SlUnit { get; init; }
    public required string SlRemember { get; init; }
    /// <summary>
    /// Completion-action captions. OcTitle ends with a colon in every table, so the options below
    /// it complete the sentence.
    /// </summary>
    public required string OcTitle { get; init; }
    public required string OcNothing { get; init; }
    public required string OcOpen { get; init; }
    public required string OcFolder { get; init; }
    public required string OcClose { get; init; }
    public required string OcVirus { get; init; }
    /// <summary>
    /// DemoActionNote tells the user that in demo mode a command was not sent to the service.
    /// DemoBadge and BiLblDemo hold the same text in each table but are separate properties.
    /// </summary>
    public required string PgConnLabel { get; init; }
    public required string DemoBadge { get; init; }
    public required string DemoActionNote { get; init; }
    /// <summary>
    /// Settings categories. StCatDownload holds the same literal as PrSaveTo in Fa.
    /// </summary>
    public required string StTitle { get; init; }
    public required string StCatGeneral { get; init; }
    public required string StCatDownload { get; init; }
    public required string StCatConnection { get; init; }
    public required string StCatNotify { get; init; }
    public required string StCatProxy { get; init; }
    public required string StCatBrowser { get; init; }
    public required string StCatFileTypes { get; init; }
    /// <summary>
    /// Section headings within the settings pages. StDlFolder refers to a folder per category, but
    /// the folders themselves are kept outside this class.
    /// </summary>
    public required string StConnGroup { get; init; }
    public required string StDownloadGroup { get; init; }
    public required string StDlFolder { get; init; }
    /// <summary>
    /// Texts of the save-to editor. SvEdit and SvBrowse end with an ellipsis character in every
    /// table. SvTypesLabel ends with a colon, so a list of types follows it.
    /// </summary>
    public required string SvTitle { get; init; }
    public required string SvGeneral { get; init; }
    public required string SvNew { get; init; }
    public required string SvEdit { get; init; }
    public required string SvTypesLabel { get; init; }
    /// <summary>
    /// SvGeneralTypes and SvOtherTypes differ only by the word other in En. Both describe files
    /// that match no other category.
    /// </summary>
    public required string SvGeneralTypes { get; init; }
    public required string SvOtherTypes { get; init; }
    public required string SvBrowse { get; init; }
    public required string SvFollowLast { get; init; }
    /// <summary>
    /// Checkbox sentences for general behaviour. None carries a placeholder, so each is displayed
    /// exactly as stored.
    /// </summary>
    public required string StGeneralGroup { get; init; }
    public required string SetAutostart { get; init; }
    public required string SetResume { get; init; }
    public required string SetClip { get; init; }
    public required string SetBrowser { get; init; }
    public required string SetConfirm { get; init; }
    public required string SetDoubleClickOpen { get; init; }
    /// <summary>
    /// UpdNoneFmt and UpdAvailableFmt each hold exactly one {0} slot in all three tables. Filling
    /// them with one version string gives a whole sentence in any language; for instance,
    /// UpdNoneFmt in En with 1.2 gives "You are on the latest version (1.2).".
    /// </summary>
    public required string UpdCheck { get; init; }
    public required string UpdChecking { get; init; }
    public required string UpdNoneFmt { get; init; }
    public required string UpdAvailableFmt { get; init; }
    /// <summary>
    /// UpdCritical and UpdPauseFirst are complete sentences with a full stop in every table, so
    /// they can be placed after another message without extra punctuation.
    /// </summary>
    public required string UpdCritical { get; init; }
    public required string UpdPauseFirst { get; init; }
    /// <summary>
    /// UpdError and UpdCheckFailedTitle carry almost the same meaning, but one is a sentence with a
    /// full stop and the other is a title without one.
    /// </summary>
    public required string UpdError { get; init; }
    public required string UpdNotConfigured { get; init; }
    public required string UpdOpenPage { get; init; }
    /// <summary>
    /// UpdAvail ends with an exclamation mark in every table.
    /// </summary>
    public required string UpdAvail { get; init; }
    /// <summary>
    /// Title texts for the three outcomes of a check, each followed by its own longer body:
    /// UpdUpToDateSub, UpdError and the download failure messages.
    /// </summary>
    public required string UpdUpToDateTitle { get; init; }
    public required string UpdCheckFailedTitle { get; init; }
    public required string UpdDownloadFailedTitle { get; init; }
    /// <summary>
    /// Three distinct download-failure bodies for a general failure, a file missing on the server
    /// and a file that failed verification. Each names a different cause, so they are not
    /// interchangeable.
    /// </summary>
    public required string UpdDownloadFailedMsg { get; init; }
    public required string UpdDownloadNotFoundMsg { get; init; }
    public required string UpdDownloadCorruptMsg { get; init; }
    /// <summary>
    /// UpdUpdatedOkFmt has one {0} slot in every table for the new version.
    /// </summary>
    public required string UpdUpdatedOkTitle { get; init; }
    public required string UpdUpdatedOkFmt { get; init; }
    /// <summary>
    /// UpdCheckingSub and UpdUpToDateSub are the subtitle lines under the checking and up-to-date
    /// titles.
    /// </summary>
    public required string UpdCheckingSub { get; init; }
    public required string UpdUpToDateSub { get; init; }
    public required string UpdRecheck { get; init; }
    public required string UpdAutoCheck { get; init; }
    public required string UpdWhats { get; init; }
    /// <summary>
    /// UpdNow and UpdDownload hold the same literal in each table but remain separate properties.
    /// UpdLater likewise matches Later and OnbLater in value only.
    /// </summary>
    public required string UpdNow { get; init; }
    public required string UpdLater { get; init; }
    public required string UpdDownload { get; init; }
    /// <summary>
    /// Progress texts ending with an ellipsis character: one for downloading, one for verifying
    /// integrity.
    /// </summary>
    public required string UpdDownloading { get; init; }
    public required string UpdVerifying { get; init; }
    public required string UpdCancelDownload { get; init; }
    public required string UpdCancelled { get; init; }
    /// <summary>
    /// UpdReady speaks of a download that is both completed and verified. UpdReadyBanner is the
    /// shorter heading-style form of the same state.
    /// </summary>
    public required string UpdReady { get; init; }
    public required string UpdReadyTitle { get; init; }
    /// <summary>
    /// UpdReadyZipNote tells the user that the package is a portable archive that has been saved
    /// but not run.
    /// </summary>
    public required string UpdReadyZipNote { get; init; }
    public required string UpdReadyVersion { get; init; }
    public required string UpdReadyFilename { get; init; }
    public required string UpdReadySize { get; init; }
    /// <summary>
    /// The same algorithm name in all three tables, since it is not translated.
    /// </summary>
    public required string UpdReadyChecksum { get; init; }
    public required string UpdReadyLocation { get; init; }
    public required string UpdOpenFolder { get; init; }
    public required string UpdReadyBanner { get; init; }
    /// <summary>
    /// UpdInstallStarted, UpdInstallTampered and UpdInstallFailed are the three outcomes after
    /// UpdInstallRestart. UpdInstallFailed points the user to the Show in folder action by quoting
    /// the UpdOpenFolder text.
    /// </summary>
    public required string UpdInstallRestart { get; init; }
    public required string UpdInstallStarted { get; init; }
    public required string UpdInstallTampered { get; init; }
    public required string UpdInstallFailed { get; init; }
    /// <summary>
    /// UpdDownloadSize is a label only and carries no number.
    /// </summary>
    public required string UpdDownloadSize { get; init; }
    public required string UpdRetry { get; init; }
    /// <summary>
    /// One {0} slot in every table, placed where a channel name such as the text of
    /// UpdChannelStable or UpdChannelBeta can be filled in.
    /// </summary>
    public required string UpdFeedUnavailable { get; init; }
    /// <summary>
    /// Store-related update texts. These are plain sentences with no slot.
    /// </summary>
    public required string UpdStoreAvailable { get; init; }
    public required string UpdStoreCheckUnavailable { get; init; }
    /// <summary>
    /// Labels for the install source and its three values, followed by the channel and last-check
    /// labels.
    /// </summary>
    public required string UpdSource { get; init; }
    public required string UpdSourceStore { get; init; }
    public required string UpdSourceDirect { get; init; }
    public required string UpdSourceTest { get; init; }
    public required string UpdChannel { get; init; }
    public required string UpdLastCheck { get; init; }
    public required string UpdOpenStore { get; init; }
    /// <summary>
    /// A warning sentence about the build lacking a digital signature. It holds no placeholder.
    /// </summary>
    public required string UpdUnsignedWarn { get; init; }
    /// <summary>
    /// Proxy labels. StProxyPlaceholder tells the user that proxy support is not yet available.
    /// </summary>
    public required string StProxyGroup { get; init; }
    public required string StProxyHost { get; init; }
    public required string StProxyPort { get; init; }
    public required string StProxyPlaceholder { get; init; }
    /// <summary>
    /// Labels for two numeric limits. This class holds no numbers and does no range checks.
    /// </summary>
    public required string StMaxDl { get; init; }
    public required string StMaxConnections { get; init; }
    /// <summary>
    /// File-type settings. StFileTypesHint tells the user to separate names with spaces; the
    /// splitting is done outside this class, which only supplies the wording.
    /// </summary>
    public required string StFileTypesGroup { get; init; }
    public required string StFileTypes { get; init; }
    public required string StFileTypesHint { get; init; }
    public required string StFileTypesDefault { get; init; }
    /// <summary>
    /// StSiteExclusions and FtAddr are separate exclusion prompts for sites and addresses. Both end
    /// with a colon, and FtEditList ends with an ellipsis character.
    /// </summary>
    public required string StSiteExclusions { get; init; }
    public required string FtAddr { get; init; }
    public required string FtEditList { get; init; }
    /// <summary>
    /// Browser-integration settings texts, grouped by purpose: availability, repair, state words
    /// and start-up summaries.
    /// </summary>
    public required string StBrowserGroup { get; init; }
    /// <summary>
    /// A complete sentence explaining why browser integration is unavailable in the Store build and
    /// which build to install instead.
    /// </summary>
    public required string StBrowserStoreUnavailable { get; init; }
    public required string StBrowserRepair { get; init; }
    public required string StBrowserRepairOk { get; init; }
    /// <summary>
    /// BiDiagCopied is declared among the repair texts but is the confirmation that goes with
    /// BiCopyDiag.
    /// </summary>
    public required string BiDiagCopied { get; init; }
    public required string StBrowserRepairFail { get; init; }
    public required string StBrowserRepairUnavailable { get; init; }
    /// <summary>
    /// Short state words. StBrowserStateReady and StBrowserStateRepaired each correspond to an
    /// outcome sentence above.
    /// </summary>
    public required string StBrowserStateReady { get; init; }
    public required string StBrowserStateRepaired { get; init; }
    public required string StBrowserStateUnavailable { get; init; }
    /// <summary>
    /// A short state plus a summary sentence for each of the two start-up outcomes.
    /// StBrowserStartupRepairSummary quotes the StBrowserRepair caption in every table, so renaming
    /// that button means updating this sentence too.
    /// </summary>
    public required string StBrowserStartupConnected { get; init; }
    public required string StBrowserStartupRepairNeeded { get; init; }
    public required string StBrowserStartupConnectedSummary { get; init; }
    public required string StBrowserStartupRepairSummary { get; init; }
    /// <summary>
    /// Setup wizard texts: a window title, four step names in order (welcome, extension, verify,
    /// finish), and then page texts for each step.
    /// </summary>
    public required string FrTitle { get; init; }
    public required string FrStepWelcome { get; init; }
    public required string FrStepExtension { get; init; }
    public required string FrStepVerify { get; init; }
    public required string FrStepFinish { get; init; }
    /// <summary>
    /// FrWelcomeHint names the Next button by quoting FrNext's text. Renaming FrNext means updating
    /// this sentence in each table as well.
    /// </summary>
    public required string FrWelcomeTitle { get; init; }
    public required string FrWelcomeBody { get; init; }
    public required string FrWelcomeHint { get; init; }
    public required string FrExtTitle { get; init; }
    public required string FrExtBody { get; init; }
    /// <summary>
    /// Three install captions here, against only two ExtInstall captions further down. The two sets
    /// are independent properties.
    /// </summary>
    public required string FrExtInstallChrome { get; init; }
    public required string FrExtInstallEdge { get; init; }
    public required string FrExtInstallFirefox { get; init; }
    /// <summary>
    /// FrExtNoBrowser is the fallback sentence for when no supported browser is found. It tells the
    /// user to reopen the wizard from settings.
    /// </summary>
    public required string FrExtNoBrowser { get; init; }
    /// <summary>
    /// A reassurance sentence stating that an extension is never installed without the user's
    /// consent.
    /// </summary>
    public required string FrExtNeverSilent { get; init; }
    public required string FrVerifyTitle { get; init; }
    public required string FrVerifyBody { get; init; }
    public required string FrVerifyRun { get; init; }
    /// <summary>
    /// Captions for three separate checks: registration, host response and download service.
    /// FrVerifyRun is the button that starts them.
    /// </summary>
    public required string FrVerifyRegistration { get; init; }
    public required string FrVerifyHost { get; init; }
    public required string FrVerifyDaemon { get; init; }
    public required string FrVerifyPopupHint { get; init; }
    /// <summary>
    /// FrConnected and FrRepairNeeded hold the same literals as StBrowserStartupConnected and
    /// StBrowserStartupRepairNeeded in every table, as separate properties.
    /// </summary>
    public required string FrConnected { get; init; }
    public required string FrRepairNeeded { get; init; }
    public required string FrPolicyBlocked { get; init; }
    public required string FrFinishTitle { get; init; }
    public required string FrFinishBody { get; init; }
    /// <summary>
    /// Wizard navigation captions. FrDone holds the same word as FrStepFinish in every table.
    /// </summary>
    public required string FrBack { get; init; }
    public required string FrNext { get; init; }
    public required string FrSkip { get; init; }
    public required string FrDone { get; init; }
    /// <summary>
    /// StBrowserRunWizard is the settings entry that reopens the wizard titled by FrTitle.
    /// </summary>
    public required string StBrowserRunWizard { get; init; }
    /// <summary>
    /// Browser settings texts. BrLaunch refers to start-up with the operating system, and BrClip to
    /// automatic downloading of copied links.
    /// </summary>
    public required string BrEnabled { get; init; }
    public required string BrNotConnected { get; init; }
    public required string BrRestart { get; init; }
    public required string BrLaunch { get; init; }
    public required string BrClip { get; init; }
    /// <summary>
    /// Integration-check actions, followed by one long sentence per check outcome. Each outcome
    /// sentence has a short BiLbl counterpart further down.
    /// </summary>
    public required string BiCheck { get; init; }
    public required string BiCopyDiag { get; init; }
    public required string BiRegisterUser { get; init; }
    public required string BiFixAdmin { get; init; }
    /// <summary>
    /// BiIntro states that the check is read-only. BiRegisterUser and BiFixAdmin are the separate
    /// actions that do make changes.
    /// </summary>
    public required string BiIntro { get; init; }
    public required string BiExtensionId { get; init; }
    public required string BiHealthy { get; init; }
    public required string BiDaemonIssue { get; init; }
    public required string BiRegistrationMissing { get; init; }
    /// <summary>
    /// This sentence describes a user-level registration that is correct yet not used by the
    /// browser. It names possible causes without choosing one.
    /// </summary>
    public required string BiHkcuBlocked { get; init; }
    public required string BiForbidden { get; init; }
    public required string BiHostExited { get; init; }
    public required string BiFraming { get; init; }
    public required string BiProtocol { get; init; }
    /// <summary>
    /// Onboarding prompt texts. OnbLater holds the same word as Later in each table, as its own
    /// property.
    /// </summary>
    public required string OnbTitle { get; init; }
    public required string OnbBody { get; init; }
    public required string OnbSetup { get; init; }
    public required string OnbLater { get; init; }
    /// <summary>
    /// A full sentence ending with a full stop. BiLblUnknown is the short label for the same
    /// not-yet-checked state.
    /// </summary>
    public required string BiUnknown { get; init; }
    /// <summary>
    /// Every outcome sentence from BiHealthy through BiUnknown has a BiLbl label with the same
    /// suffix. BiLblDemo has no sentence counterpart, and BiLblCheckFailed pairs with
    /// BiCheckFailedSummary.
    /// </summary>
    public required string BiLblHealthy { get; init; }
    public required string BiLblDaemonIssue { get; init; }
    public required string BiLblRegistrationMissing { get; init; }
    public required string BiLblHkcuBlocked { get; init; }
    public required string BiLblForbidden { get; init; }
    public required string BiLblHostExited { get; init; }
    public required string BiLblFraming { get; init; }
    public required string BiLblProtocol { get; init; }
    public required string BiLblUnknown { get; init; }
    public required string BiLblDemo { get; init; }
    public required string BiLblCheckFailed { get; init; }
    public required string BiCheckFailedSummary { get; init; }
    /// <summary>
    /// Hint text describing the expected shape of an extension ID. This class only stores the hint
    /// and validates nothing.
    /// </summary>
    public required string BiExtIdWatermark { get; init; }
    /// <summary>
    /// Result lines for the registration check, one per case: registered and valid, host missing,
    /// manifest problem, not registered, and a line for non-Windows systems.
    /// </summary>
    public required string BiRowOk { get; init; }
    public required string BiRowHostMissing { get; init; }
    public required string BiRowManifestProblem { get; init; }
    public required string BiRowNotRegistered { get; init; }
    public required string BiRowWindowsOnly { get; init; }
    /// <summary>
    /// Extension-status texts. ExtHint explains that the status comes from the extension's last
    /// real connection, not from reading the browser's extension list.
    /// </summary>
    public required string ExtTitle { get; init; }
    public required string ExtConnected { get; init; }
    public required string ExtNeverSeen { get; init; }
    public required string ExtUnknown { get; init; }
    public required string ExtHint { get; init; }
    public required string ExtInstallChrome { get; init; }
    public required string ExtInstallFirefox { get; init; }
    /// <summary>
    /// ExtLastSeen ends with a colon in every table, so a time value is placed after it.
    /// </summary>
    public required string ExtLastSeen { get; init; }
    /// <summary>
    /// BrCapture ends with a colon, ahead of the browser list. BrAddInfo describes the menu path by
    /// quoting settings section names as plain text, so renaming those sections does not update
    /// this sentence.
    /// </summary>
    public required string BrCapture { get; init; }
    public required string BrAdd { get; init; }
    public required string BrAddInfo { get; init; }
    /// <summary>
    /// BrKeysBtn, BrEdit and BrAdd end with an ellipsis character in every table.
    /// </summary>
    public required string BrKeys { get; init; }
    public required string BrKeysBtn { get; init; }
    public required string BrMenu { get; init; }
    public required string BrPanels { get; init; }
    public required string BrEdit { get; init; }
    /// <summary>
    /// The unit is part of the StSpeedLimit literal in parentheses, so the value field next to it
    /// needs no unit of its own.
    /// </summary>
    public required string StSpeedLimit { get; init; }
    public required string StQueueSuspend { get; init; }
    /// <summary>
    /// StUnlimited is capitalised in En while SpeedLimitUnlimited is not; the two are separate
    /// properties. Save is a generic caption shared by any dialog that reads it.
    /// </summary>
    public required string StUnlimited { get; init; }
    public required string Save { get; init; }
    /// <summary>
    /// Context-menu commands for one download. In En, CmPause holds the text Stop Download.
    /// </summary>
    public required string CmStart { get; init; }
    public required string CmResume { get; init; }
    public required string CmPause { get; init; }
    public required string CmCancel { get; init; }
    /// <summary>
    /// CmRaise and CmLower hold the priority-change captions. ScUp and ScDown are the separate
    /// words for moving items within the queue.
    /// </summary>
    public required string CmRaise { get; init; }
    public required string CmLower { get; init; }
    public required string CmDetails { get; init; }
    /// <summary>
    /// Texts of the file-properties dialog. PrFrom ends with a colon in every table, ahead of the
    /// source page address.
    /// </summary>
    public required string PrTitle { get; init; }
    public required string PrType { get; init; }
    public required string PrStatus { get; init; }
    public required string PrSize { get; init; }
    public required string PrSaveTo { get; init; }
    public required string PrAddr { get; init; }
    public required string PrDesc { get; init; }
    public required string PrFrom { get; init; }
    public required string PrReferer { get; init; }
    /// <summary>
    /// PrLogin and PrPass are captions only. This class holds no credential values.
    /// </summary>
    public required string PrLogin { get; init; }
    public required string PrPass { get; init; }
    /// <summary>
    /// PrBytes is a unit word placed next to an exact byte count. PrMove, PrOpen and PrOk are the
    /// dialog's buttons.
    /// </summary>
    public required string PrBytes { get; init; }
    public required string PrMove { get; init; }
    public required string PrOpen { get; init; }
    public required string PrOk { get; init; }
    /// <summary>
    /// Labels of the download-status details view. DetSaveAs and CapSaveAs hold the same text in En
    /// as independent properties.
    /// </summary>
    public required string DetTitle { get; init; }
    public required string DetStatus { get; init; }
    public required string DetRate { get; init; }
    public required string DetLeft { get; init; }
    public required string DetGot { get; init; }
    public required string DetResume { get; init; }
    public required string DetConns { get; init; }
    public required string DetPriority { get; init; }
    public required string DetSource { get; init; }
    public required string DetSaveAs { get; init; }
    public required string DetSegments { get; init; }
    /// <summary>
    /// Generic answers and the close caption. Close matches WinClose in value only.
    /// </summary>
    public required string Yes { get; init; }
    public required string No { get; init; }
    public required string Close { get; init; }
    /// <summary>
    /// A message telling the user that a feature is not implemented yet. It is a plain sentence
    /// with no slot.
    /// </summary>
    public required string NotImplemented { get; init; }
    /// <summary>
    /// RemoveTitle and CmRemove hold the same literal in every table. RemoveMsg states that the
    /// file stays on disk, unlike the deleting options further down.
    /// </summary>
    public required string RemoveTitle { get; init; }
    public required string RemoveMsg { get; init; }
    /// <summary>
    /// RemoveActiveMsg asks the user to pause or cancel a download before removing it. The check
    /// itself is done outside this class.
    /// </summary>
    public required string RemoveActiveMsg { get; init; }
    public required string CmRemove { get; init; }
    /// <summary>
    /// RemoveAlsoDelete and RemovePermanentWarn cover permanent deletion that bypasses the recycle
    /// bin. RemoveToTrash is the recoverable alternative.
    /// </summary>
    public required string RemoveAlsoDelete { get; init; }
    public required string RemovePermanentWarn { get; init; }
    /// <summary>
    /// Commands for opening a file and showing it in its folder. OpenNotAllowedMsg says that only
    /// completed downloads can be opened.
    /// </summary>
    public required string CmOpenFile { get; init; }
    public required string CmShowInFolder { get; init; }
    public required string OpenNotAllowedMsg { get; init; }
    /// <summary>
    /// This status word is not among the outputs of StatusLabel, which maps only six service
    /// states. It has to be chosen directly.
    /// </summary>
    public required string StatusFileMissing { get; init; }
    public required string CmRedownload { get; init; }
    /// <summary>
    /// The six FileErr texts are the results of FileOpMessage. Each answers exactly one service
    /// message, and that pairing exists only inside FileOpMessage's switch, so a new service
    /// message needs both a property here and a switch arm.
    /// </summary>
    public required string FileErrNotFound { get; init; }
    public required string FileErrNotAFile { get; init; }
    public required string FileErrNotAllowed { get; init; }
    public required string FileErrFailed { get; init; }
    public required string FileErrInvalidName { get; init; }
    public required string FileErrAlreadyExists { get; init; }
    /// <summary>
    /// The switch compares the service's message with each listed phrase using ordinary string
    /// equality, which is case-sensitive and exact. "file not found" becomes FileErrNotFound, but
    /// "File not found" or a version with a trailing full stop matches no arm and is returned
    /// exactly as sent, untranslated. A null message matches no constant pattern, reaches the
    /// discard arm and yields an empty string instead of null.
    /// </summary>
    public string FileOpMessage(string daemonMessage) => daemonMessage switch
    {
        "file not found" => FileErrNotFound,
        "target is not a file" => FileErrNotAFile,
        "file operation is not allowed" => FileErrNotAllowed,
        "file operation failed" => FileErrFailed,
        "invalid filename" => FileErrInvalidName,
        "a file with that name already exists" => FileErrAlreadyExists,
        _ => daemonMessage ?? string.Empty
    };
    /// <summary>
    /// Notification titles for the three removal outcomes: kept on disk, deleted, and moved to the
    /// recycle bin.
    /// </summary>
    public required string NtRemovedTitle { get; init; }
    public required string NtRemovedDeletedTitle { get; init; }
    public required string NtRemovedTrashedTitle { get; init; }
    /// <summary>
    /// Options of the removal dialog. RemoveDeleteFile is the checkbox; RemoveToTrash and
    /// RemovePermanentOpt are the two ways of deleting.
    /// </summary>
    public required string RemoveDeleteFile { get; init; }
    public required string RemoveToTrash { get; init; }
    public required string RemovePermanentOpt { get; init; }
    /// <summary>
    /// Rename command, dialog title and field label.
    /// </summary>
    public required string CmRename { get; init; }
    public required string RenameTitle { get; init; }
    public required string RenameLabel { get; init; }
    /// <summary>
    /// States that only completed downloads can be renamed. The check itself is done outside this
    /// class.
    /// </summary>
    public required string RenameNotAllowedMsg { get; init; }
    /// <summary>
    /// One {0} slot in every table, filled with a count; for example, 2 gives "2 operation(s)
    /// failed." in En.
    /// </summary>
    public required string BulkFailedFmt { get; init; }
    /// <summary>
    /// One {0} slot in every table, filled with the number of selected items.
    /// </summary>
    public required string SelectedCountFmt { get; init; }
    /// <summary>
    /// Three slots in every table, always in the order selected, updated, skipped. For example,
    /// formatting the En text with 5, 3 and 2 gives "5 selected, 3 updated, 2 skipped." All three
    /// tables keep the same argument order, so one call works for every language.
    /// </summary>
    public required string BulkSummaryFmt { get; init; }
    /// <summary>
    /// A message for actions that accept only a single item when several are selected.
    /// </summary>
    public required string SingleOnlyMsg { get; init; }
    /// <summary>
    /// Captions of the bulk-action bar. BulkClear clears the selection and is not a removal.
    /// </summary>
    public required string BulkPause { get; init; }
    public required string BulkResume { get; init; }
    public required string BulkCancel { get; init; }
    public required string BulkRemove { get; init; }
    public required string BulkClear { get; init; }
    /// <summary>
    /// Move command, dialog title and destination-folder label. MoveNotAllowedMsg limits moves to
    /// completed downloads.
    /// </summary>
    public required string CmMove { get; init; }
    public required string MoveTitle { get; init; }
    public required string MoveLabel { get; init; }
    public required string MoveNotAllowedMsg { get; init; }
    /// <summary>
    /// NtMovedTitle is the confirmation title after a move. BulkMove is the caption for moving the
    /// selected downloads.
    /// </summary>
    public required string NtMovedTitle { get; init; }
    public required string BulkMove { get; init; }
    /// <summary>
    /// Three slots in every table, in the order selected, moved, skipped; for example, 4, 4 and 0
    /// give "4 selected, 4 moved, 0 skipped." in En.
    /// </summary>
    public required string BulkMoveSummaryFmt { get; init; }
    /// <summary>
    /// Title and question for removing several downloads at once. BulkRemoveMsg, like RemoveMsg,
    /// states that the files remain on disk.
    /// </summary>
    public required string BulkRemoveTitle { get; init; }
    public required string BulkRemoveMsg { get; init; }
    /// <summary>
    /// Labels for the list of move destinations. StFolderDefault is lower-case in En and marks the
    /// default entry.
    /// </summary>
    public required string StFoldersGroup { get; init; }
    public required string StAddFolder { get; init; }
    public required string StFolderDefault { get; init; }
    /// <summary>
    /// Speed-limit dialog texts. SpeedLimitHint tells the user that zero or an empty value means
    /// unlimited; this class only carries that wording and does no parsing.
    /// </summary>
    public required string SetSpeedLimit { get; init; }
    public required string SpeedLimitTitle { get; init; }
    public required string SpeedLimitLabel { get; init; }
    public required string SpeedLimitHint { get; init; }
    /// <summary>
    /// One {0} slot in every table. For example, formatting it with SpeedLimitUnlimited from the
    /// same table gives "Current: unlimited" in En.
    /// </summary>
    public required string SpeedLimitCurrentFmt { get; init; }
    public required string SpeedLimitUnlimited { get; init; }
    public required string SpeedLimitClear { get; init; }
    /// <summary>
    /// SpeedLimitInvalidMsg is the rejection message for an invalid value. DetailsSpeedLimit is the
    /// separate label used in the details view.
    /// </summary>
    public required string SpeedLimitInvalidMsg { get; init; }
    public required string DetailsSpeedLimit { get; init; }
    /// <summary>
    /// CmRetryNow and RetryNotAllowedMsg pair the retry command with its refusal message, which
    /// limits retries to failed downloads.
    /// </summary>
    public required string CmRetryNow { get; init; }
    public required string RetryNotAllowedMsg { get; init; }
    /// <summary>
    /// This waiting-for-retry status word is not produced by StatusLabel. It has to be chosen
    /// directly.
    /// </summary>
    public required string StatusRetryWaiting { get; init; }
    /// <summary>
    /// Labels for the failure text, the retry count and the next retry time in the details view.
    /// The failure text shown next to DetFailure can come from FailureLabel.
    /// </summary>
    public required string DetFailure { get; init; }
    public required string DetRetries { get; init; }
    public required string DetNextRetry { get; init; }
    /// <summary>
    /// Texts of the per-download retry-policy dialog. CmRetryPolicy ends with an ellipsis character
    /// in every table because it opens this dialog.
    /// </summary>
    public required string CmRetryPolicy { get; init; }
    public required string RetryPolicyTitle { get; init; }
    public required string RetryPolicyEnableLabel { get; init; }
    public required string RetryPolicyMaxLabel { get; init; }
    public required string RetryPolicyDisable { get; init; }
    /// <summary>
    /// The message names a range of zero to ten retries in every table, with Persian digits in Fa.
    /// This class only carries the text and enforces no range.
    /// </summary>
    public required string RetryDefaultsInvalidMsg { get; init; }
    /// <summary>
    /// Settings texts for automatic retry of new downloads. StRetryMax labels the number of
    /// attempts.
    /// </summary>
    public required string StRetryGroup { get; init; }
    public required string StRetryEnable { get; init; }
    public required string StRetryMax { get; init; }
    /// <summary>
    /// BulkRetry is the caption for retrying the selected downloads.
    /// </summary>
    public required string BulkRetry { get; init; }
    /// <summary>
    /// Three slots in every table, in the order selected, retried, skipped. The order matches
    /// BulkSummaryFmt, so the same three counts can be passed.
    /// </summary>
    public required string BulkRetrySummaryFmt { get; init; }
    /// <summary>
    /// A section heading and an explanatory paragraph stating what the exported report leaves out
    /// and that nothing is uploaded automatically.
    /// </summary>
    public required string StDiagnosticsGroup { get; init; }
    public required string StDiagnosticsBlurb { get; init; }
    /// <summary>
    /// Export command, dialog title, save button and the success and failure texts for the bug
    /// report.
    /// </summary>
    public required string ExportBugReport { get; init; }
    public required string BugReportTitle { get; init; }
    public required string BugReportSave { get; init; }
    public required string BugReportSavedTitle { get; init; }
    public required string BugReportFailedMsg { get; init; }
    /// <summary>
    /// Scheduler task texts. ScAddStart and ScAddPause create the two task kinds whose names are
    /// ScStartQueue and ScPauseActive.
    /// </summary>
    public required string ScTime { get; init; }
    public required string ScRepeat { get; init; }
    public required string ScAddStart { get; init; }
    public required string ScAddPause { get; init; }
    /// <summary>
    /// ScNoTasks is shown in place of an empty task list. ScTasksTitle is the heading for that
    /// list.
    /// </summary>
    public required string ScNoTasks { get; init; }
    public required string ScTasksTitle { get; init; }
    public required string ScStartQueue { get; init; }
    public required string ScPauseActive { get; init; }
    public required string ScDelete { get; init; }
    public required string ScEnabled { get; init; }
    /// <summary>
    /// ScDaily is lower-case in En, while ScRepeat is a capitalised sentence for the same idea.
    /// </summary>
    public required string ScDaily { get; init; }
    public required string ScEnable { get; init; }
    /// <summary>
    /// The two scheduler modes: run right away or on a schedule. ScSumNow and ScSumOff are the
    /// matching full-sentence summaries further down.
    /// </summary>
    public required string ScModeNow { get; init; }
    public required string ScModeSched { get; init; }
    /// <summary>
    /// ScStartNow and ScStopNow are queue controls. ScRunning and ScIdle describe the resulting
    /// state.
    /// </summary>
    public required string ScStartNow { get; init; }
    public required string ScStopNow { get; init; }
    public required string ScRunning { get; init; }
    public required string ScIdle { get; init; }
    /// <summary>
    /// This sentence quotes the add-to-queue menu wording using each language's own quotation
    /// marks. Renaming that menu item means updating this text too.
    /// </summary>
    public required string ScEmptyQ { get; init; }
    /// <summary>
    /// ScConcurrent labels the number of downloads run at once. ScRemoveQ is a single word in En
    /// but a longer phrase in Fa and Ar.
    /// </summary>
    public required string ScConcurrent { get; init; }
    public required string ScUp { get; init; }
    public required string ScDown { get; init; }
    public required string ScRemoveQ { get; init; }
    /// <summary>
    /// Day-set presets. ScPresetCustom stands for a hand-picked set of days chosen from
    /// ScDayLabels.
    /// </summary>
    public required string ScPresetAll { get; init; }
    public required string ScPresetWeek { get; init; }
    public required string ScPresetEnd { get; init; }
    public required string ScPresetCustom { get; init; }
    /// <summary>
    /// In En these read Downloads run, from, to and Then. They are fragments that form a sentence
    /// only when placed together with times. ScSumNow and ScSumOff, by contrast, are complete
    /// sentences.
    /// </summary>
    public required string ScSumA { get; init; }
    public required string ScSumStart { get; init; }
    public required string ScSumTo { get; init; }
    public required string ScSumThen { get; init; }
    public required string ScSumNow { get; init; }
    public required string ScSumOff { get; init; }
    /// <summary>
    /// ScInQueue is a lower-case fragment in En, placed after a count.
    /// </summary>
    public required string ScInQueue { get; init; }
    /// <summary>
    /// Labels for the schedule page: title, start time, stop time and active days.
    /// </summary>
    public required string ScTimeTitle { get; init; }
    public required string ScStartAt { get; init; }
    public required string ScStopAt { get; init; }
    public required string ScDays { get; init; }
    /// <summary>
    /// Choices for after the queue completes. ScNothing and OcNothing are separate properties with
    /// different wording in En.
    /// </summary>
    public required string ScWhenDone { get; init; }
    public required string ScNothing { get; init; }
    public required string ScSleep { get; init; }
    public required string ScShutdown { get; init; }
    /// <summary>
    /// A positional array of seven short day labels per table. Nothing here ties index 0 to a
    /// particular weekday, so code that indexes the array gets whatever each table placed first; En
    /// runs Mon through Sun. Every caller of For receives the same array instance, so a write to
    /// one element would be seen by everyone using that table.
    /// </summary>
    public required string[] ScDayLabels { get; init; }
    /// <summary>
    /// Tray menu captions. TrayActive is lower-case in En, like Active, which holds the same word.
    /// </summary>
    public required string TrayShow { get; init; }
    public required string TrayExit { get; init; }
    public required string TrayActive { get; init; }
    /// <summary>
    /// Tray behaviour settings. StStartMin and StMinTray are separate options for start-up and for
    /// minimising.
    /// </summary>
    public required string StMinTray { get; init; }
    public required string StStartMin { get; init; }
    public required string StShowTray { get; init; }
    public required string StTrayGroup { get; init; }
    /// <summary>
    /// A note that the program keeps running in the tray and that downloads continue.
    /// </summary>
    public required string CloseToTrayNote { get; init; }
    /// <summary>
    /// Notification settings. StNotifyEnable is the master switch caption, and the three lines
    /// after it cover completion, failure and service disconnection.
    /// </summary>
    public required string StNotifyGroup { get; init; }
    public required string StNotifyEnable { get; init; }
    public required string StNotifyCompleted { get; init; }
    public required string StNotifyFailed { get; init; }
    public required string StNotifyDisconnect { get; init; }
    /// <summary>
    /// Title for the completion notification. Its body is NtCompletedBody.
    /// </summary>
    public required string NtCompletedTitle { get; init; }
    /// <summary>
    /// The whole body is a single {0} slot in every table, so the notification body is exactly the
    /// argument passed, such as a file name.
    /// </summary>
    public required string NtCompletedBody { get; init; }
    /// <summary>
    /// Title for the failure notification. Its body is NtFailedBody.
    /// </summary>
    public required string NtFailedTitle { get; init; }
    /// <summary>
    /// Two slots joined by a dash in every table. For example, a file name and the FailureLabel
    /// result for "disk_full" give "name — Disk full" in En.
    /// </summary>
    public required string NtFailedBody { get; init; }
    public required string NtDisconnectTitle { get; init; }
    /// <summary>
    /// The body tells the user that downloads carry on in the service while a reconnection is
    /// attempted.
    /// </summary>
    public required string NtDisconnectBody { get; init; }
    /// <summary>
    /// The null-or-empty arm comes first, so a missing code yields an empty string rather than a
    /// label. Each known code maps to its Fc property in the same table. "unknown" gives FcUnknown,
    /// but any other unlisted code falls through to FcGeneric; for example, "http_418" gives
    /// "Failed" in En, not "Unknown error". The match is exact and case-sensitive, so "Disk_Full"
    /// also ends up as FcGeneric.
    /// </summary>
    public string FailureLabel(string code) => code switch
    {
        null or "" => "",
        "network_timeout" => FcNetworkTimeout,
        "connection_lost" => FcConnectionLost,
        "dns_failed" => FcDnsFailed,
        "tls_failed" => FcTlsFailed,
        "http_403" => FcHttp403,
        "http_404" => FcHttp404,
        "http_429" => FcHttp429,
        "http_5xx" => FcHttp5xx,
        "http_other" => FcHttpOther,
        "disk_full" => FcDiskFull,
        "permission_denied" => FcPermissionDenied,
        "file_missing" => FcFileMissing,
        "checksum_or_size_mismatch" => FcSizeMismatch,
        "daemon_interrupted" => FcInterrupted,
        "server_error_page" => FcServerErrorPage,
        "unknown" => FcUnknown,
        _ => FcGeneric
    };
    /// <summary>
    /// FailureLabel reads these seventeen properties. Every table assigns all of them, although En
    /// places them in the middle of its initializer and Fa and Ar at the end. Initializer order
    /// only decides when each setter runs, and these setters just store a value, so placement has
    /// no effect.
    /// </summary>
    public required string FcNetworkTimeout { get; init; }
    public required string FcConnectionLost { get; init; }
    public required string FcDnsFailed { get; init; }
    public required string FcTlsFailed { get; init; }
    /// <summary>
    /// The HTTP status numbers are part of the text: Persian digits in Fa and Western digits in En
    /// and Ar. FcHttp5xx keeps the Latin xx in every table.
    /// </summary>
    public required string FcHttp403 { get; init; }
    public required string FcHttp404 { get; init; }
    public required string FcHttp429 { get; init; }
    public required string FcHttp5xx { get; init; }
    public required string FcHttpOther { get; init; }
    /// <summary>
    /// FcDiskFull, FcPermissionDenied and FcFileMissing answer the local-file codes "disk_full",
    /// "permission_denied" and "file_missing" in FailureLabel.
    /// </summary>
    public required string FcDiskFull { get; init; }
    public required string FcPermissionDenied { get; init; }
    public required string FcFileMissing { get; init; }
    /// <summary>
    /// FailureLabel maps the code "checksum_or_size_mismatch" to this property. The property name
    /// mentions only size, but the En text covers both size and validation.
    /// </summary>
    public required string FcSizeMismatch { get; init; }
    public required string FcInterrupted { get; init; }
    /// <summary>
    /// FcServerErrorPage answers "server_error_page". In every table its text speaks of an expired
    /// link, not of an error page.
    /// </summary>
    public required string FcServerErrorPage { get; init; }
    /// <summary>
    /// FcUnknown answers only the literal code "unknown". FcGeneric answers every other non-empty
    /// code that FailureLabel does not list.
    /// </summary>
    public required string FcUnknown { get; init; }
    public required string FcGeneric { get; init; }

    /// <summary>
    /// UiLang.En and UiLang.Ar select their own tables. Every other value, including Fa and any
    /// out-of-range integer cast to UiLang, falls to the discard arm and gets Fa, so a new language
    /// added without its own arm quietly shows Persian text. The result is always one of the three
    /// shared instances, never a copy, and the runtime runs the field initializers before any of
    /// these fields is read, so For never returns null.
    /// </summary>
    public static UiStrings For(UiLang lang) => lang switch
    {
        UiLang.En => En,
        UiLang.Ar => Ar,
        _ => Fa
    };

    /// <summary>
    /// The six known service states map to their status words, with "failed" becoming Error. Any
    /// other string is returned unchanged; for example, "stalled" stays "stalled" in every table. A
    /// null status matches no constant pattern and comes back as null. The comparison is exact and
    /// case-sensitive, so "Paused" is not translated.
    /// </summary>
    public string StatusLabel(string status) => status switch
    {
        "downloading" => Downloading,
        "completed" => Completed,
        "paused" => Paused,
        "queued" => Queued,
        "failed" => Error,
        "cancelled" => Cancelled,
        _ => status
    };

    /// <summary>
    /// The table with Persian text. Its numbers, such as the HTTP codes and the retry range, use
    /// Persian digits, and its ScDayLabels hold single letters. Like the other two tables it must
    /// assign every required property, and it is also the fallback that For returns.
    /// </summary>
    public static readonly UiStrings Fa = new()
    {
        AppName = "پرشین دانلود منیجر", Ver = "v3.0",
        AddUrl = "افزودن لینک", WinMin = "کوچک کردن", WinMax = "بزرگ کردن", WinClose = "بستن",
        Resume = "ادامه", Stop = "توقف", StopAll = "توقف همه", Remove = "حذف", Options = "تنظیمات",
        Search = "جستجوی دانلود…",
        StatusGroup = "وضعیت", CatGroup = "دسته‌بندی",
        Scheduler = "زمان‌بند و صف", About = "درباره PDM",
        All = "همه دانلودها", Unfinished = "در حال انجام", Finished = "تکمیل‌شده",
        Compressed = "فشرده", Documents = "اسناد", Music = "موسیقی", Programs = "برنامه‌ها",
        Video = "ویدیو",
        ColName = "نام فایل", ColSize = "حجم", ColStatus = "وضعیت", ColSpeed = "سرعت",
        ColEta = "زمان مانده", ColQ = "صف", ColDate = "آخرین تلاش",
        Downloading = "در حال دریافت", Completed = "تکمیل شد", Paused = "متوقف",
        Queued = "در صف", Error = "خطا", Cancelled = "لغو شد",
        Active = "فعال", Done = "کامل", InQueue = "در صف",
        Empty = "دانلودی یافت نشد",
        MFile = "فایل", MDownloads = "دانلودها", MView = "نمایش", MHelp = "راهنما",
        MReg = "فعال‌سازی", MPauseAll = "توقف همه", MResumeAll = "ادامه همه",
        MStartQ = "شروع صف", MStopQ = "توقف صف", MStopAll = "توقف کامل همه",
        MDelDone = "حذف همه تکمیل‌شده‌ها", MFind = "جستجو", MFindNext = "جستجوی بعدی",
        MSpeedLimit = "محدودکننده سرعت", MAddUrl = "افزودن دانلود جدید…", MExit = "خروج",
        MDarkMode = "پشتیبانی از حالت تیره", MHideCats = "پنهان کردن دسته‌ها",
        MArrange = "مرتب‌سازی فایل‌ها", MToolbar = "نوار ابزار", MTray = "آیکن در سینی",
        MCustomColumns = "سفارشی‌سازی ستون‌ها…", MFont = "قلم", MLang = "زبان",
        MAbout = "درباره PDM", MHelpTopics = "موضوعات راهنما",
        MEnterKey = "وارد کردن کلید مجوز…", MBuy = "خرید نسخه کامل",
        MByName = "نام فایل", MBySize = "حجم", MByStatus = "وضعیت",
        MShow = "نمایش", MHide = "پنهان کردن", MSmall = "کوچک", MNormal = "معمولی", MLarge = "بزرگ",
        AuTitle = "افزودن دانلود جدید",
        AuSub = "آدرس فایل را وارد کنید یا از کلیپ‌بورد بچسبانید",
        AuAddr = "آدرس دانلود (URL)", AuCat = "دسته‌بندی",
        AuAuth = "احراز هویت سرور (اختیاری)", AuUser = "نام کاربری", AuPass = "گذرواژه",
        AuQueue = "افزودن به صف به‌جای شروع فوری", AuAddToQueue = "افزودن به صف",
        AuErrInvalid = "آدرس واردشده معتبر نیست — یک لینک کامل مانند https://example.com/file.zip وارد کنید",
        AuErrScheme = "فقط لینک‌های http و https پشتیبانی می‌شوند",
        StartNow = "شروع دانلود", Later = "بعداً", Cancel = "انصراف",
        AbTagline = "مدیر دانلود حرفه‌ای، سریع و امن",
        AbFast = "تا ۱۶ برابر سریع‌تر", AbFastD = "تقسیم فایل به بخش‌های هم‌زمان",
        AbResume = "از سرگیری هوشمند", AbResumeD = "ادامه دانلودهای قطع‌شده",
        AbGrab = "گرابر رسانه", AbGrabD = "دریافت ویدیو از هر سایت",
        AbSecure = "اسکن امنیتی", AbSecureD = "بررسی خودکار بدافزار",
        UpdChannelStable = "پایدار",
        UpdChannelBeta = "آزمایشی",
        AbCopy = "© ۲۰۲۶ Persian Download Manager. تمامی حقوق محفوظ است.",
        AbWebsite = "وب‌سایت رسمی",
        ScTitle = "زمان‌بند و صف دانلود",
        ScSub = "دانلودها را برای ساعات کم‌ترافیک زمان‌بندی کنید",
        ScQueueTitle = "صف اصلی", ScAddQueue = "دانلودهای آماده در صف",
        DaemonDownTitle = "سرویس دانلود راه‌اندازی نشد.",
        DaemonDownBody = "برنامه نتوانست سرویس دانلود را به‌طور خودکار راه‌اندازی کند. دوباره تلاش کنید.",
        Retry = "تلاش مجدد", Reconnecting = "در حال برقراری مجدد ارتباط…", Preparing = "در حال آماده‌سازی سرویس دانلود…",
        CaptureTitle = "لینک دریافت‌شده از مرورگر",
        CaptureConfirm = "شروع دانلود", CaptureDismiss = "نادیده بگیر",
        CapDlgTitle = "اطلاعات فایل دانلود",
        CapUrl = "آدرس فایل (URL)", CapCategory = "دسته‌بندی",
        CapSaveAs = "ذخیره به‌عنوان",
        CapRememberPath = "این مسیر را برای دسته‌بندی به‌خاطر بسپار",
        CapNotes = "توضیحات", CapLater = "دانلود بعداً", CapSizeUnknown = "نامشخص",
        FmQuality = "کیفیت و فرمت", FmLoading = "در حال دریافت فرمت‌ها…",
        ProgFragments = "قطعه‌ها", ProgMerging = "در حال ادغام صدا و تصویر…",
        ProgHide = "پنهان کردن", ProgOpenFolder = "باز کردن پوشه پس از اتمام",
        ProgQueueSuspended = "صف دانلود متوقف است", ProgResumeQueue = "ادامه صف",
        ProgStartNow = "شروع دانلود", ProgWaitingSlot = "در انتظار جای خالی در صف",
        ProgRestart = "شروع مجدد دانلود",
        ProgNoRange = "این سرور از ادامه دانلود و اتصالات هم‌زمان پشتیبانی نمی‌کند",
        PgTabStatus = "وضعیت دانلود", PgTabLimit = "محدودیت سرعت", PgTabDone = "پس از اتمام",
        SlCurrent = "نرخ انتقال فعلی", SlUse = "استفاده از محدودکننده سرعت",
        SlMax = "حداکثر سرعت دانلود", SlUnit = "KB/s",
        SlRemember = "تنظیمات محدودکننده برای این فایل حفظ شود",
        OcTitle = "پس از اتمام دانلود:", OcNothing = "هیچ کاری", OcOpen = "باز کردن فایل",
        OcFolder = "باز کردن پوشه", OcClose = "بستن این پنجره", OcVirus = "بررسی ویروس پس از اتمام",
        PgConnLabel = "اتصال", DemoBadge = "حالت نمایشی", DemoActionNote = "حالت نمایشی: فرمان به سرویس ارسال نشد",
        StTitle = "تنظیمات", StCatGeneral = "عمومی", StCatDownload = "ذخیره در",
        StCatConnection = "اتصال", StCatNotify = "اعلان‌ها", StCatProxy = "پروکسی",
        StCatBrowser = "مرورگر", StCatFileTypes = "انواع فایل",
        StConnGroup = "پیکربندی اتصال",
        StDownloadGroup = "دسته‌بندی، انواع فایل، پوشه‌ها",
        StDlFolder = "پوشه پیش‌فرض دانلود برای این دسته",
        SvTitle = "ذخیره در…", SvGeneral = "عمومی", SvNew = "جدید", SvEdit = "ویرایش…",
        SvTypesLabel = "این نوع فایل‌ها خودکار در دسته قرار گیرند:",
        SvGeneralTypes = "فایل‌هایی که در هیچ دسته دیگری نیستند",
        SvOtherTypes = "سایر فایل‌هایی که در هیچ دسته دیگری نیستند",
        SvBrowse = "انتخاب…",
        SvFollowLast = "تغییر پوشه این دسته به آخرین مورد انتخابی",
        StGeneralGroup = "رفتار برنامه",
        SetAutostart = "شروع خودکار دانلودها هنگام افزودن",
        SetResume = "فعال‌سازی از سرگیری دانلودهای ناتمام",
        SetClip = "رصد کلیپ‌بورد برای لینک‌ها",
        SetBrowser = "یکپارچه‌سازی با مرورگر",
        SetConfirm = "پرسش قبل از حذف فایل",
        SetDoubleClickOpen = "باز کردن فایل با دابل‌کلیک روی دانلود تکمیل‌شده",
        UpdCheck = "بررسی به‌روزرسانی",
        UpdChecking = "در حال بررسی به‌روزرسانی…",
        UpdNoneFmt = "شما آخرین نسخه را دارید ({0}).",
        UpdAvailableFmt = "نسخه {0} در دسترس است — از صفحه دانلود دریافت و به‌صورت دستی نصب کنید.",
        UpdCritical = "این به‌روزرسانی حیاتی است.",
        UpdPauseFirst = "قبل از به‌روزرسانی، دانلودها را متوقف یا تمام کنید.",
        UpdError = "بررسی به‌روزرسانی ناموفق بود.",
        UpdNotConfigured = "منبع به‌روزرسانی هنوز پیکربندی نشده است.",
        UpdOpenPage = "صفحه دانلود",
        UpdAvail = "نسخه جدید در دسترس است!",
        UpdWhats = "تغییرات این نسخه",
        UpdUpToDateTitle = "شما به‌روز هستید", UpdCheckFailedTitle = "بررسی به‌روزرسانی ناموفق بود",
        UpdDownloadFailedTitle = "دانلود به‌روزرسانی ناموفق بود",
        UpdDownloadFailedMsg = "دانلود فایل به‌روزرسانی انجام نشد. اتصال اینترنت را بررسی کنید و دوباره تلاش کنید.",
        UpdDownloadNotFoundMsg = "فایل به‌روزرسانی روی سرور یافت نشد. این مشکل از سمت سرور است و به‌زودی برطرف می‌شود.",
        UpdDownloadCorruptMsg = "فایل دانلودشده معتبر نیست و حذف شد. دوباره تلاش کنید.",
        UpdUpdatedOkTitle = "به‌روزرسانی انجام شد",
        UpdUpdatedOkFmt = "PDM با موفقیت به نسخه {0} به‌روزرسانی شد.",
        UpdCheckingSub = "اتصال به سرور به‌روزرسانی PDM", UpdUpToDateSub = "هیچ به‌روزرسانی جدیدی یافت نشد.",
        UpdRecheck = "بررسی مجدد", UpdAutoCheck = "بررسی خودکار به‌روزرسانی",
        UpdNow = "دانلود به‌روزرسانی", UpdLater = "بعداً",
        UpdDownload = "دانلود به‌روزرسانی", UpdDownloading = "در حال دانلود به‌روزرسانی…",
        UpdVerifying = "در حال بررسی صحت فایل…", UpdCancelDownload = "لغو",
        UpdCancelled = "دانلود لغو شد.", UpdReady = "دانلود کامل و تأیید شد — آمادهٔ نصب.",
        UpdReadyTitle = "بستهٔ به‌روزرسانی آماده است",
        UpdReadyVersion = "نسخه",
        UpdReadyZipNote = "این یک بستهٔ فشردهٔ قابل‌حمل (ZIP) است. نصب خودکار هنوز در دسترس نیست؛ فایل تأییدشده روی سیستم شما ذخیره شده و اجرا نشده است.",
        UpdReadyFilename = "نام فایل",
        UpdReadySize = "حجم",
        UpdReadyChecksum = "SHA-256",
        UpdReadyLocation = "محل ذخیره",
        UpdOpenFolder = "نمایش در پوشه",
        UpdReadyBanner = "به‌روزرسانی آماده نصب است",
        UpdInstallRestart = "نصب و راه‌اندازی مجدد",
        UpdInstallStarted = "نصب‌کننده اجرا شد. برای تکمیل به‌روزرسانی مراحل آن را دنبال کنید.",
        UpdInstallTampered = "فایل به‌روزرسانی پس از بررسی تغییر کرده است. دوباره دانلود کنید.",
        UpdInstallFailed = "اجرای نصب‌کننده ممکن نشد. از «نمایش در پوشه» استفاده کنید.",
        UpdDownloadSize = "حجم دانلود",
        UpdRetry = "تلاش دوباره",
        UpdFeedUnavailable = "فید به‌روزرسانی {0} هنوز در دسترس نیست.",
        UpdStoreAvailable = "به‌روزرسانی از طریق مایکروسافت استور در دسترس است.",
        UpdStoreCheckUnavailable = "بررسی خودکار در این نسخه در دسترس نیست؛ از مایکروسافت استور به‌روزرسانی می‌شود.",
        UpdSource = "منبع نصب", UpdSourceStore = "مایکروسافت استور", UpdSourceDirect = "وب‌سایت رسمی",
        UpdSourceTest = "آزمایشی", UpdChannel = "کانال", UpdLastCheck = "آخرین بررسی",
        UpdOpenStore = "باز کردن مایکروسافت استور",
        UpdUnsignedWarn = "این نسخه هنوز دارای امضای دیجیتال نیست و ممکن است هنگام نصب دستی، هشدار «ناشر ناشناس» ویندوز نمایش داده شود.",
        StProxyGroup = "تنظیمات شبکه", StProxyHost = "آدرس پروکسی", StProxyPort = "پورت",
        StProxyPlaceholder = "پشتیبانی از پروکسی هنوز در دسترس نیست.",
        StMaxDl = "حداکثر دانلود هم‌زمان",
        StMaxConnections = "حداکثر اتصال هر دانلود",
        StFileTypesGroup = "انواع فایل قابل دانلود",
        StFileTypes = "دانلود خودکار این نوع فایل‌ها آغاز شود:",
        StFileTypesHint = "(نام‌ها را با فاصله جدا کنید)", StFileTypesDefault = "پیش‌فرض",
        StSiteExclusions = "از سایت‌های زیر دانلود خودکار آغاز نشود:",
        FtAddr = "از آدرس‌های زیر دانلود خودکار آغاز نشود:", FtEditList = "ویرایش لیست…",
        StBrowserGroup = "یکپارچه‌سازی با مرورگر و سیستم",
        StBrowserStoreUnavailable = "یکپارچه‌سازی با مرورگر در نسخهٔ مایکروسافت استور در دسترس نیست. برای افزونهٔ مرورگر، نسخهٔ مستقیم را از وب‌سایت رسمی نصب کنید.",
        StBrowserRepair = "تعمیر یکپارچه‌سازی مرورگر",
        StBrowserRepairOk = "یکپارچه‌سازی مرورگر بررسی و تعمیر شد.",
        BiDiagCopied = "اطلاعات عیب‌یابی در کلیپ‌بورد کپی شد.",
        StBrowserRepairFail = "تعمیر انجام نشد. لطفاً بعداً دوباره تلاش کنید.",
        StBrowserRepairUnavailable = "این قابلیت در این نسخه در دسترس نیست.",
        StBrowserStateReady = "آماده", StBrowserStateRepaired = "تعمیر شد",
        StBrowserStateUnavailable = "در دسترس نیست",
        StBrowserStartupConnected = "متصل", StBrowserStartupRepairNeeded = "نیاز به تعمیر",
        StBrowserStartupConnectedSummary = "یکپارچه‌سازی مرورگر ثبت‌شده و معتبر است.",
        StBrowserStartupRepairSummary = "ثبت یکپارچه‌سازی مرورگر کامل نیست. از دکمهٔ «تعمیر یکپارچه‌سازی مرورگر» استفاده کنید.",
        FrTitle = "راهنمای راه‌اندازی PDM",
        FrStepWelcome = "خوش‌آمد", FrStepExtension = "افزونه مرورگر", FrStepVerify = "بررسی اتصال",
        FrStepFinish = "پایان",
        FrWelcomeTitle = "به پرشین دانلود منیجر خوش آمدید",
        FrWelcomeBody = "PDM هم‌اکنون آماده دانلود است. این راهنما افزونه مرورگر را (برای دریافت خودکار دانلودها از مرورگر) راه‌اندازی و اتصال آن را بررسی می‌کند.",
        FrWelcomeHint = "برای ادامه روی «بعدی» کلیک کنید. می‌توانید این مرحله را رد کنید.",
        FrExtTitle = "افزونه مرورگر",
        FrExtBody = "برای دانلودهای عادی نیازی به افزونه نیست؛ اما دریافت خودکار دانلودها و ویدیوها از مرورگر به افزونه PDM نیاز دارد. افزونه فقط از فروشگاه رسمی مرورگر نصب می‌شود.",
        FrExtInstallChrome = "نصب برای کروم", FrExtInstallEdge = "نصب برای اج",
        FrExtInstallFirefox = "نصب برای فایرفاکس",
        FrExtNoBrowser = "مرورگر پشتیبانی‌شده‌ای یافت نشد. پس از نصب کروم، اج یا فایرفاکس این راهنما را از تنظیمات دوباره باز کنید.",
        FrExtNeverSilent = "PDM هرگز افزونه‌ای را بدون تأیید شما نصب نمی‌کند؛ صفحه فروشگاه رسمی در مرورگر باز می‌شود.",
        FrVerifyTitle = "بررسی اتصال", FrVerifyBody = "پس از نصب افزونه، اتصال بین مرورگر و PDM را بررسی کنید.",
        FrVerifyRun = "بررسی اتصال",
        FrVerifyRegistration = "ثبت یکپارچه‌سازی مرورگر", FrVerifyHost = "پاسخ میزبان پیام‌رسانی",
        FrVerifyDaemon = "سرویس دانلود",
        FrVerifyPopupHint = "برای آزمایش کامل، روی آیکن PDM در مرورگر کلیک کنید — نشانگر وضعیت باید سبز باشد و «باز کردن PDM» برنامه را بیاورد.",
        FrConnected = "متصل", FrRepairNeeded = "نیاز به تعمیر",
        FrPolicyBlocked = "توسط سیاست مرورگر یا لایه امنیتی سیستم محدود شده است",
        FrFinishTitle = "راه‌اندازی کامل شد",
        FrFinishBody = "PDM آماده استفاده است. این راهنما هر زمان از «تنظیمات ← مرورگر» در دسترس است. ابزارهای دانلود ویدیو (yt-dlp و ffmpeg) در اولین استفاده از منابع رسمی دریافت می‌شوند.",
        FrBack = "قبلی", FrNext = "بعدی", FrSkip = "رد کردن", FrDone = "پایان",
        StBrowserRunWizard = "اجرای راهنمای راه‌اندازی",
        BrEnabled = "یکپارچه‌سازی پیشرفته مرورگر فعال است",
        BrNotConnected = "مرورگر متصل نیست", BrRestart = "راه‌اندازی مجدد",
        BrLaunch = "اجرای PDM هنگام راه‌اندازی ویندوز",
        BrClip = "شروع خودکار دانلود لینک‌های کپی‌شده در کلیپ‌بورد",
        BiCheck = "بررسی یکپارچه‌سازی", BiCopyDiag = "کپی اطلاعات عیب‌یابی",
        BiRegisterUser = "ثبت برای کاربر فعلی", BiFixAdmin = "رفع با دسترسی مدیر",
        BiIntro = "بررسی می‌کند که مرورگر شما می‌تواند به PDM برسد یا نه. این بررسی فقط خواندنی است و خودش چیزی را تغییر نمی‌دهد.",
        BiExtensionId = "شناسهٔ افزونه",
        BiHealthy = "یکپارچه‌سازی مرورگر سالم است؛ هاست بومی پاسخ می‌دهد و سرویس PDM متصل است.",
        BiDaemonIssue = "هاست بومی کار می‌کند، اما سرویس PDM در حال اجرا نیست. PDM را اجرا کنید.",
        BiRegistrationMissing = "هاست بومی برای مرورگر شما ثبت نشده است. با «راه‌اندازی مجدد» برای کاربر فعلی ثبتش کنید (نیازی به دسترسی مدیر نیست).",
        BiHkcuBlocked = "ثبت در سطح کاربر درست به نظر می‌رسد، اما مرورگر روی این دستگاه از آن استفاده نمی‌کند — سیاست مرورگر، لایهٔ امنیتی یا محیط سیستم می‌تواند باعثش شود.",
        BiForbidden = "مرورگر می‌گوید این افزونه مجاز نیست. با شناسهٔ فعلی افزونه دوباره ثبت کنید.",
        BiHostExited = "هاست بومی اجرا شد ولی پیش از پاسخ بسته شد. گزارش هاست را بررسی کنید.",
        BiFraming = "هاست بومی اجرا شد اما ارتباط برقرار نشد (قالب‌بندی پیام).",
        BiProtocol = "اجزای PDM هماهنگ نیستند. سرویس و هاست بومی متناظر را دوباره بسازید.",
        OnbTitle = "دریافت خودکار دانلودها از مرورگر",
        OnbBody = "برای اینکه PDM دانلودها را مستقیم از مرورگر بگیرد، افزونه را نصب و اتصال را بررسی کنید. چند دقیقه بیشتر وقت نمی‌گیرد.",
        OnbSetup = "راه‌اندازی", OnbLater = "بعداً",
        BiUnknown = "هنوز بررسی نشده است.",
        BiLblHealthy = "سالم", BiLblDaemonIssue = "سرویس PDM اجرا نشده",
        BiLblRegistrationMissing = "ثبت انجام نشده", BiLblHkcuBlocked = "ثبت در سطح کاربر استفاده نمی‌شود",
        BiLblForbidden = "افزونه مجاز نیست", BiLblHostExited = "هاست بومی بسته شد",
        BiLblFraming = "مشکل در ارتباط", BiLblProtocol = "اجزا هماهنگ نیستند",
        BiLblUnknown = "هنوز بررسی نشده", BiLblDemo = "حالت نمایشی",
        BiLblCheckFailed = "بررسی ناموفق",
        BiCheckFailedSummary = "بررسی یکپارچه‌سازی کامل نشد. دوباره تلاش کنید.",
        BiExtIdWatermark = "۳۲ حرف a تا p، از صفحهٔ افزونه‌های مرورگر",
        BiRowOk = "ثبت‌شده؛ مانیفست معتبر؛ هاست موجود.",
        BiRowHostMissing = "ثبت‌شده، اما برنامهٔ هاست پیدا نشد.",
        BiRowManifestProblem = "ثبت‌شده، اما مانیفست مشکل دارد",
        BiRowNotRegistered = "ثبت نشده.",
        BiRowWindowsOnly = "بررسی پیام‌رسانی بومی فقط روی ویندوز انجام می‌شود.",
        ExtTitle = "افزونهٔ مرورگر",
        ExtConnected = "افزونه نصب است و به PDM وصل شده",
        ExtNeverSeen = "هنوز هیچ اتصالی از افزونه دیده نشده",
        ExtUnknown = "وضعیت افزونه مشخص نیست",
        ExtHint = "PDM نمی‌تواند فهرست افزونه‌های مرورگر را بخواند؛ این وضعیت بر پایهٔ آخرین اتصال واقعی افزونه است. اگر افزونه را نصب نکرده‌اید، از پیوند زیر نصب کنید.",
        ExtInstallChrome = "نصب برای Chrome", ExtInstallFirefox = "نصب برای Firefox",
        ExtLastSeen = "آخرین اتصال:",
        BrCapture = "دریافت دانلودها از مرورگرهای زیر:", BrAdd = "افزودن مرورگر…",
        BrAddInfo = "برای افزودن یک مرورگر، افزونه PDM را در آن نصب و ثبت کنید (تنظیمات ← مرورگر ← بررسی یکپارچگی).",
        BrKeys = "سفارشی‌سازی کلیدها برای جلوگیری یا اجبار دانلود با PDM", BrKeysBtn = "کلیدها…",
        BrMenu = "سفارشی‌سازی منوی PDM در منوی راست‌کلیک مرورگرها",
        BrPanels = "سفارشی‌سازی پنل دانلود PDM در مرورگرها", BrEdit = "ویرایش…",
        StSpeedLimit = "محدودیت سرعت (KB/s)",
        StQueueSuspend = "توقف صف دانلود",
        StUnlimited = "نامحدود", Save = "ذخیره",
        CmStart = "شروع دانلود", CmResume = "ادامه دانلود", CmPause = "توقف دانلود",
        CmCancel = "لغو دانلود", CmRaise = "افزایش اولویت", CmLower = "کاهش اولویت", CmDetails = "مشخصات",
        PrTitle = "مشخصات فایل", PrType = "نوع", PrStatus = "وضعیت", PrSize = "حجم",
        PrSaveTo = "ذخیره در", PrAddr = "آدرس", PrDesc = "توضیحات",
        PrFrom = "صفحه‌ای که فایل از آن دریافت شد:", PrReferer = "ارجاع‌دهنده",
        PrLogin = "نام کاربری", PrPass = "گذرواژه",
        PrBytes = "بایت", PrMove = "انتقال", PrOpen = "باز کردن", PrOk = "تأیید",
        DetTitle = "وضعیت دانلود", DetStatus = "وضعیت", DetRate = "نرخ انتقال", DetLeft = "زمان باقی‌مانده",
        DetGot = "دریافت‌شده", DetResume = "قابلیت ادامه", DetConns = "اتصالات هم‌زمان",
        DetPriority = "اولویت", DetSource = "منبع", DetSaveAs = "ذخیره در", DetSegments = "بخش‌ها",
        Yes = "بله", No = "خیر", Close = "بستن",
        NotImplemented = "این قابلیت هنوز پیاده‌سازی نشده است",
        RemoveTitle = "حذف از فهرست",
        CmRemove = "حذف از فهرست",
        RemoveMsg = "دانلود انتخاب‌شده از فهرست حذف شود؟ فایل دانلودشده روی دیسک باقی می‌ماند.",
        RemoveActiveMsg = "قبل از حذف، دانلود را متوقف یا لغو کنید.",
        RemoveAlsoDelete = "فایل دانلودشده از دیسک هم حذف شود",
        RemovePermanentWarn = "این فایل بدون رفتن به سطل بازیافت پاک می‌شود و قابل بازگردانی نیست.",
        CmOpenFile = "باز کردن فایل",
        CmShowInFolder = "نمایش در پوشه",
        OpenNotAllowedMsg = "فقط دانلودهای تکمیل‌شده قابل باز شدن هستند.",
        StatusFileMissing = "فایل موجود نیست",
        CmRedownload = "دانلود مجدد",
        FileErrNotFound = "فایل پیدا نشد.",
        FileErrNotAFile = "مسیر مورد نظر یک فایل نیست.",
        FileErrNotAllowed = "این عملیات روی فایل مجاز نیست.",
        FileErrFailed = "عملیات روی فایل انجام نشد.",
        FileErrInvalidName = "نام فایل نامعتبر است.",
        FileErrAlreadyExists = "فایلی با این نام از قبل وجود دارد.",
        NtRemovedTitle = "از فهرست حذف شد",
        NtRemovedDeletedTitle = "حذف شد و فایل پاک شد",
        NtRemovedTrashedTitle = "حذف شد و فایل به سطل بازیافت رفت",
        RemoveDeleteFile = "فایل دانلودشده هم حذف شود",
        RemoveToTrash = "انتقال به سطل بازیافت (قابل بازگردانی)",
        RemovePermanentOpt = "حذف کامل از دیسک",
        CmRename = "تغییر نام",
        RenameTitle = "تغییر نام فایل",
        RenameLabel = "نام جدید فایل",
        RenameNotAllowedMsg = "فقط نام دانلودهای تکمیل‌شده قابل تغییر است.",
        BulkFailedFmt = "{0} عملیات ناموفق بود.",
        SelectedCountFmt = "{0} انتخاب‌شده",
        BulkSummaryFmt = "{0} انتخاب‌شده، {1} انجام شد، {2} رد شد.",
        SingleOnlyMsg = "این عملیات فقط روی یک مورد قابل انجام است.",
        BulkPause = "توقف", BulkResume = "ادامه", BulkCancel = "لغو",
        BulkRemove = "حذف از فهرست", BulkClear = "لغو انتخاب",
        CmMove = "انتقال به…",
        MoveTitle = "انتقال فایل",
        MoveLabel = "پوشهٔ مقصد",
        MoveNotAllowedMsg = "فقط دانلودهای تکمیل‌شده قابل انتقال هستند.",
        NtMovedTitle = "فایل منتقل شد",
        BulkMove = "انتقال",
        BulkMoveSummaryFmt = "{0} انتخاب‌شده، {1} منتقل شد، {2} رد شد.",
        BulkRemoveTitle = "حذف از فهرست",
        BulkRemoveMsg = "دانلودهای انتخاب‌شده از فهرست/تاریخچه حذف شوند؟ فایل‌ها روی دیسک باقی می‌مانند.",
        StFoldersGroup = "پوشه‌های انتقال",
        StAddFolder = "افزودن پوشه…",
        StFolderDefault = "پیش‌فرض",
        SetSpeedLimit = "تنظیم محدودیت سرعت…",
        SpeedLimitTitle = "محدودیت سرعت دانلود",
        SpeedLimitLabel = "بیشینه سرعت",
        SpeedLimitHint = "۰ یا خالی = نامحدود",
        SpeedLimitCurrentFmt = "کنونی: {0}",
        SpeedLimitUnlimited = "نامحدود",
        SpeedLimitClear = "حذف محدودیت",
        SpeedLimitInvalidMsg = "مقدار سرعت نامعتبر است.",
        DetailsSpeedLimit = "محدودیت سرعت",
        CmRetryNow = "تلاش مجدد",
        RetryNotAllowedMsg = "فقط دانلودهای ناموفق قابل تلاش مجدد هستند.",
        StatusRetryWaiting = "در انتظار تلاش مجدد",
        DetFailure = "علت خطا",
        DetRetries = "تلاش‌ها",
        DetNextRetry = "تلاش بعدی",
        CmRetryPolicy = "سیاست تلاش مجدد…",
        RetryPolicyTitle = "سیاست تلاش مجدد",
        RetryPolicyEnableLabel = "تلاش مجدد خودکار برای این دانلود",
        RetryPolicyMaxLabel = "بیشینه تلاش‌ها",
        RetryPolicyDisable = "غیرفعال‌سازی",
        RetryDefaultsInvalidMsg = "بیشینه تلاش‌ها باید بین ۰ تا ۱۰ باشد.",
        StRetryGroup = "تلاش مجدد خودکار",
        StRetryEnable = "فعال برای دانلودهای جدید",
        StRetryMax = "تعداد تلاش مجدد",
        BulkRetry = "تلاش مجدد انتخاب‌شده‌ها",
        BulkRetrySummaryFmt = "{0} انتخاب‌شده، {1} تلاش مجدد، {2} رد شد.",
        StDiagnosticsGroup = "گزارش خطا",
        StDiagnosticsBlurb = "خروجی گزارش خطا به‌صورت محلی ساخته می‌شود و برای پیدا کردن باگ‌ها کمک می‌کند. این گزارش شامل لینک کامل، کوکی، توکن، رمز عبور، محتوای فایل یا مسیر خصوصی فایل‌ها نیست. هیچ چیزی به‌صورت خودکار ارسال نمی‌شود.",
        ExportBugReport = "خروجی گزارش خطا…",
        BugReportTitle = "خروجی گزارش خطا",
        BugReportSave = "ذخیره گزارش",
        BugReportSavedTitle = "گزارش خطا ذخیره شد",
        BugReportFailedMsg = "ذخیره گزارش ناموفق بود.",
        ScTime = "ساعت", ScRepeat = "تکرار روزانه",
        ScAddStart = "افزودن وظیفهٔ شروع صف", ScAddPause = "افزودن وظیفهٔ توقف",
        ScNoTasks = "وظیفهٔ زمان‌بندی‌شده‌ای نیست", ScTasksTitle = "وظایف زمان‌بندی",
        ScStartQueue = "شروع صف", ScPauseActive = "توقف فعال‌ها",
        ScDelete = "حذف", ScEnabled = "فعال", ScDaily = "روزانه",
        ScEnable = "فعال‌سازی زمان‌بند",
        ScModeNow = "همین حالا", ScModeSched = "زمان‌بندی‌شده",
        ScStartNow = "شروع صف", ScStopNow = "توقف صف",
        ScRunning = "صف در حال اجراست", ScIdle = "صف متوقف است",
        ScEmptyQ = "صف خالی است — از لیست دانلودها راست‌کلیک و «افزودن به صف» را بزنید.",
        ScConcurrent = "دانلود هم‌زمان", ScUp = "بالا", ScDown = "پایین", ScRemoveQ = "خارج از صف",
        ScPresetAll = "هر روز", ScPresetWeek = "روزهای کاری", ScPresetEnd = "آخر هفته", ScPresetCustom = "دلخواه",
        ScSumA = "دانلودها", ScSumStart = "ساعت", ScSumTo = "تا", ScSumThen = "سپس",
        ScSumNow = "صف بلافاصله و بدون زمان‌بندی اجرا می‌شود.",
        ScSumOff = "زمان‌بند خاموش است — دانلودها فقط دستی شروع می‌شوند.",
        ScInQueue = "مورد در صف",
        ScTimeTitle = "زمان‌بندی", ScStartAt = "شروع در ساعت", ScStopAt = "توقف در ساعت", ScDays = "روزهای فعال",
        ScWhenDone = "پس از اتمام صف", ScNothing = "هیچ کاری", ScSleep = "حالت خواب", ScShutdown = "خاموش کردن سیستم",
        ScDayLabels = ["ش", "ی", "د", "س", "چ", "پ", "ج"],
        TrayShow = "نمایش PDM", TrayExit = "خروج", TrayActive = "فعال",
        StMinTray = "کوچک‌سازی به سینی سیستم", StStartMin = "اجرای پنهان در سینی",
        StShowTray = "نمایش آیکون در سینی سیستم", StTrayGroup = "سینی سیستم",
        CloseToTrayNote = "PDM در سینی سیستم فعال است؛ دانلودها ادامه دارند.",
        StNotifyGroup = "اعلان‌ها",
        StNotifyEnable = "فعال‌سازی اعلان‌ها",
        StNotifyCompleted = "اعلان تکمیل دانلود",
        StNotifyFailed = "اعلان خطای دانلود",
        StNotifyDisconnect = "اعلان قطع ارتباط با سرویس",
        NtCompletedTitle = "دانلود تکمیل شد",
        NtCompletedBody = "{0}",
        NtFailedTitle = "دانلود ناموفق",
        NtFailedBody = "{0} — {1}",
        NtDisconnectTitle = "ارتباط با سرویس قطع شد",
        NtDisconnectBody = "دانلودها در سرویس ادامه دارند؛ در حال اتصال مجدد…",
        FcNetworkTimeout = "زمان اتصال تمام شد", FcConnectionLost = "اتصال قطع شد",
        FcDnsFailed = "یافتن نشانی سرور ناموفق بود", FcTlsFailed = "اتصال امن برقرار نشد",
        FcHttp403 = "دسترسی رد شد (۴۰۳)", FcHttp404 = "پیدا نشد (۴۰۴)",
        FcHttp429 = "محدودیت تعداد درخواست (۴۲۹)", FcHttp5xx = "خطای سرور (۵xx)",
        FcHttpOther = "پاسخ غیرمنتظرهٔ سرور", FcDiskFull = "فضای دیسک پر است",
        FcPermissionDenied = "اجازهٔ نوشتن داده نشد", FcFileMissing = "فایل ناتمام پیدا نشد",
        FcSizeMismatch = "اندازه با مقدار انتظاری نمی‌خواند",
        FcInterrupted = "نیمه‌کاره ماند", FcServerErrorPage = "لینک منقضی شده است",
        FcUnknown = "خطای ناشناخته", FcGeneric = "ناموفق"
    };

    /// <summary>
    /// The English table, with Western digits and capitalised column and group headings. Its
    /// assignments follow a slightly different order from Fa and Ar, with the Fc block in the
    /// middle, which has no effect on the result.
    /// </summary>
    public static readonly UiStrings En = new()
    {
        AppName = "Persian Download Manager", Ver = "v3.0",
        AddUrl = "Add URL", WinMin = "Minimize", WinMax = "Maximize", WinClose = "Close",
        Resume = "Resume", Stop = "Stop", StopAll = "Stop All", Remove = "Delete", Options = "Options",
        Search = "Search downloads…",
        StatusGroup = "STATUS", CatGroup = "CATEGORIES",
        Scheduler = "Scheduler & Queue", About = "About PDM",
        All = "All Downloads", Unfinished = "Unfinished", Finished = "Finished",
        Compressed = "Compressed", Documents = "Documents", Music = "Music", Programs = "Programs",
        Video = "Video",
        ColName = "NAME", ColSize = "SIZE", ColStatus = "STATUS", ColSpeed = "SPEED",
        ColEta = "TIME LEFT", ColQ = "Q", ColDate = "LAST TRY DATE",
        Downloading = "Receiving", Completed = "Complete", Paused = "Paused",
        Queued = "Queued", Error = "Error", Cancelled = "Cancelled",
        Active = "active", Done = "done", InQueue = "queued",
        Empty = "No downloads found",
        MFile = "File", MDownloads = "Downloads", MView = "View", MHelp = "Help",
        MReg = "Activation", MPauseAll = "Pause All", MResumeAll = "Resume All",
        MStartQ = "Start Queue", MStopQ = "Stop Queue",
        MStopAll = "Stop All", MDelDone = "Delete All Completed", MFind = "Find", MFindNext = "Find Next",
        MSpeedLimit = "Speed Limiter",
        MAddUrl = "Add new download…", MExit = "Exit",
        MDarkMode = "Dark Mode support",
        MHideCats = "Hide categories", MArrange = "Arrange files",
        MToolbar = "Toolbar", MTray = "Tray icon", MCustomColumns = "Customize columns…",
        MFont = "Font", MLang = "Language", MAbout = "About PDM", MHelpTopics = "Help topics",
        MEnterKey = "Enter license key…", MBuy = "Buy full version",
        MByName = "File name", MBySize = "Size", MByStatus = "Status",
        MShow = "Show", MHide = "Hide", MSmall = "Small", MNormal = "Normal", MLarge = "Large",
        AuTitle = "Add New Download",
        AuSub = "Enter a file address or paste from clipboard",
        AuAddr = "Download URL", AuCat = "Category",
        AuAuth = "Server authentication (optional)", AuUser = "Username", AuPass = "Password",
        AuQueue = "Add to queue instead of starting now", AuAddToQueue = "Add to Queue",
        AuErrInvalid = "This address is not a valid download link — enter a full URL like https://example.com/file.zip",
        AuErrScheme = "Only http and https links are supported",
        StartNow = "Start Download", Later = "Later", Cancel = "Cancel",
        AbTagline = "A fast, secure, professional download manager",
        AbFast = "Up to 16× faster", AbFastD = "Splits files into parallel segments",
        AbResume = "Smart resume", AbResumeD = "Recover interrupted downloads",
        AbGrab = "Media grabber", AbGrabD = "Capture video from any site",
        AbSecure = "Security scan", AbSecureD = "Automatic malware checks",
        UpdChannelStable = "Stable", UpdChannelBeta = "Beta",
        AbCopy = "© 2026 Persian Download Manager. All rights reserved.",
        AbWebsite = "Official website",
        ScTitle = "Scheduler & Queue",
        ScSub = "Schedule downloads for off-peak hours",
        ScQueueTitle = "Main queue", ScAddQueue = "Downloads ready in queue",
        DaemonDownTitle = "The download service could not be started.",
        DaemonDownBody = "PDM could not start its download service automatically. Please try again.",
        Retry = "Retry", Reconnecting = "Reconnecting to download service…", Preparing = "Preparing download service…",
        CaptureTitle = "Link captured from browser",
        CaptureConfirm = "Start Download", CaptureDismiss = "Dismiss",
        CapDlgTitle = "Download file information",
        CapUrl = "File address (URL)", CapCategory = "Category",
        CapSaveAs = "Save as",
        CapRememberPath = "Remember this path for the category",
        CapNotes = "Description", CapLater = "Download Later", CapSizeUnknown = "Unknown",
        FmQuality = "Quality & format", FmLoading = "Fetching formats…",
        ProgFragments = "Fragments", ProgMerging = "Merging audio and video…",
        ProgHide = "Hide", ProgOpenFolder = "Open folder when finished",
        ProgQueueSuspended = "Queue is paused", ProgResumeQueue = "Resume queue",
        ProgStartNow = "Start now", ProgWaitingSlot = "Waiting for a free slot",
        ProgRestart = "Restart download",
        ProgNoRange = "This server does not support resume or multiple connections",
        PgTabStatus = "Download status", PgTabLimit = "Speed limiter", PgTabDone = "On completion",
        SlCurrent = "Current transfer rate", SlUse = "Use speed limiter",
        SlMax = "Maximum download speed", SlUnit = "KB/s",
        SlRemember = "Remember speed limiter settings for this file",
        OcTitle = "When the download completes:", OcNothing = "Do nothing", OcOpen = "Open file",
        OcFolder = "Open folder", OcClose = "Close this window", OcVirus = "Scan for viruses when done",
        PgConnLabel = "Connection", DemoBadge = "Demo mode", DemoActionNote = "Demo mode: action not sent to daemon",
        StTitle = "Settings", StCatGeneral = "General", StCatDownload = "Save to",
        StCatConnection = "Connection", StCatNotify = "Notifications", StCatProxy = "Proxy",
        StCatBrowser = "Browser", StCatFileTypes = "File types",
        StConnGroup = "Connection setup",
        StDownloadGroup = "Categories, file types, folders",
        StDlFolder = "Default download folder for this category",
        SvTitle = "Save to…", SvGeneral = "General", SvNew = "New", SvEdit = "Edit…",
        SvTypesLabel = "These file types are automatically placed in this category:",
        SvGeneralTypes = "Files that belong to no other category",
        SvOtherTypes = "Other files that belong to no other category",
        SvBrowse = "Browse…",
        SvFollowLast = "Change this category's folder to the last chosen one",
        StGeneralGroup = "Application behavior",
        SetAutostart = "Start downloads automatically when added",
        SetResume = "Enable resuming of unfinished downloads",
        SetClip = "Monitor clipboard for links",
        SetBrowser = "Browser integration",
        SetConfirm = "Confirm before deleting files",
        SetDoubleClickOpen = "Double-click a finished download to open the file",
        UpdCheck = "Check for updates",
        UpdChecking = "Checking…",
        UpdNoneFmt = "You are on the latest version ({0}).",
        UpdAvailableFmt = "Version {0} is available — download it and install manually.",
        UpdCritical = "This is a critical update.",
        UpdPauseFirst = "Pause or finish downloads before updating.",
        UpdError = "The update check failed.",
        UpdNotConfigured = "The update source is not configured yet.",
        UpdOpenPage = "Download page",
        UpdAvail = "A new version is available!",
        UpdWhats = "What's new",
        UpdUpToDateTitle = "You're up to date", UpdCheckFailedTitle = "Update check failed",
        UpdDownloadFailedTitle = "Update download failed",
        UpdDownloadFailedMsg = "The update package could not be downloaded. Check your connection and try again.",
        UpdDownloadNotFoundMsg = "The update file was not found on the server. This is a server-side problem and should be fixed soon.",
        UpdDownloadCorruptMsg = "The downloaded file failed verification and was deleted. Please try again.",
        UpdUpdatedOkTitle = "Update complete",
        UpdUpdatedOkFmt = "PDM was successfully updated to version {0}.",
        UpdCheckingSub = "Connecting to the PDM update server", UpdUpToDateSub = "No new updates were found.",
        UpdRecheck = "Check again", UpdAutoCheck = "Check for updates automatically",
        UpdNow = "Download update", UpdLater = "Later",
        UpdDownload = "Download update", UpdDownloading = "Downloading update…",
        UpdVerifying = "Verifying integrity…", UpdCancelDownload = "Cancel",
        UpdCancelled = "Download cancelled.", UpdReady = "Downloaded and verified — ready to install.",
        UpdReadyTitle = "Update package ready",
        UpdReadyVersion = "Version",
        UpdReadyZipNote = "This is a portable ZIP package. Automatic installation is not available yet — the verified file is saved on your PC and has not been run.",
        UpdReadyFilename = "File name",
        UpdReadySize = "Size",
        UpdReadyChecksum = "SHA-256",
        UpdReadyLocation = "Saved to",
        UpdOpenFolder = "Show in folder",
        UpdReadyBanner = "Update is ready to install",
        UpdInstallRestart = "Install and restart",
        UpdInstallStarted = "The installer has started. Follow it to finish updating.",
        UpdInstallTampered = "The update file changed after it was verified. Download it again.",
        UpdInstallFailed = "The installer could not be started. Use \"Show in folder\".",
        UpdDownloadSize = "Download size",
        UpdRetry = "Try again",
        UpdFeedUnavailable = "The {0} update feed is not available yet.",
        UpdStoreAvailable = "An update is available through the Microsoft Store.",
        UpdStoreCheckUnavailable = "Automatic checking is unavailable in this build; updates come from the Microsoft Store.",
        UpdSource = "Install source", UpdSourceStore = "Microsoft Store",
        UpdSourceDirect = "Official website", UpdSourceTest = "Test",
        UpdChannel = "Channel", UpdLastCheck = "Last check",
        UpdOpenStore = "Open Microsoft Store",
        UpdUnsignedWarn = "This build is not digitally signed. Windows may display an \"Unknown publisher\" warning during manual installation.",
        StProxyGroup = "Network settings", StProxyHost = "Proxy host", StProxyPort = "Port",
        StProxyPlaceholder = "Proxy support is not available yet.",
        StMaxDl = "Max simultaneous downloads",
        StMaxConnections = "Max connections per download",
        StFileTypesGroup = "Downloadable file types",
        StFileTypes = "Automatically start downloading the following file types:",
        StFileTypesHint = "(separate names by spaces)", StFileTypesDefault = "Default",
        StSiteExclusions = "Don't start downloading automatically from the following sites:",
        FtAddr = "Don't start downloading automatically from the following addresses:",
        FtEditList = "Edit list…",
        StBrowserGroup = "Browser & system integration",
        StBrowserStoreUnavailable = "Browser integration is not available in the Microsoft Store build. For the browser extension, install the direct build from the official website.",
        StBrowserRepair = "Repair browser integration",
        StBrowserRepairOk = "Browser integration checked and repaired.",
        BiDiagCopied = "Diagnostics copied to the clipboard.",
        StBrowserRepairFail = "Repair could not complete. Please try again later.",
        StBrowserRepairUnavailable = "This action is not available in this build.",
        StBrowserStateReady = "Ready", StBrowserStateRepaired = "Repaired",
        StBrowserStateUnavailable = "Unavailable",
        StBrowserStartupConnected = "Connected", StBrowserStartupRepairNeeded = "Repair needed",
        StBrowserStartupConnectedSummary = "Browser integration is registered and valid.",
        StBrowserStartupRepairSummary = "Browser integration registration is incomplete. Use \"Repair browser integration\".",
        FrTitle = "PDM Setup Assistant",
        FrStepWelcome = "Welcome", FrStepExtension = "Browser extension", FrStepVerify = "Verify connection",
        FrStepFinish = "Finish",
        FrWelcomeTitle = "Welcome to Persian Download Manager",
        FrWelcomeBody = "PDM is ready to download right away. This assistant sets up the browser extension (for capturing downloads from your browser) and verifies the connection.",
        FrWelcomeHint = "Click Next to continue. You can skip this at any time.",
        FrExtTitle = "Browser extension",
        FrExtBody = "Normal downloads do not need the extension, but capturing downloads and videos from your browser does. The extension installs only from your browser's official store.",
        FrExtInstallChrome = "Install for Chrome", FrExtInstallEdge = "Install for Edge",
        FrExtInstallFirefox = "Install for Firefox",
        FrExtNoBrowser = "No supported browser was detected. After installing Chrome, Edge or Firefox, reopen this assistant from Settings.",
        FrExtNeverSilent = "PDM never installs an extension without your consent; the official store page opens in your browser.",
        FrVerifyTitle = "Verify connection", FrVerifyBody = "After installing the extension, verify the connection between your browser and PDM.",
        FrVerifyRun = "Verify connection",
        FrVerifyRegistration = "Browser integration registration", FrVerifyHost = "Native messaging host responds",
        FrVerifyDaemon = "Download service",
        FrVerifyPopupHint = "For a full end-to-end test, click the PDM icon in your browser — the status dot should be green, and \"Open PDM\" should bring up the app.",
        FrConnected = "Connected", FrRepairNeeded = "Repair needed",
        FrPolicyBlocked = "Restricted by a browser policy or system security layer",
        FrFinishTitle = "Setup complete",
        FrFinishBody = "PDM is ready. This assistant stays available under Settings → Browser. Video download tools (yt-dlp and ffmpeg) are fetched from official sources on first use.",
        FrBack = "Back", FrNext = "Next", FrSkip = "Skip", FrDone = "Finish",
        StBrowserRunWizard = "Run setup assistant",
        BrEnabled = "Advanced browser integration is enabled",
        BrNotConnected = "Browser not connected", BrRestart = "Restart",
        BrLaunch = "Launch PDM at Windows startup",
        BrClip = "Start downloading links copied to the clipboard automatically",
        BiCheck = "Check integration", BiCopyDiag = "Copy diagnostics",
        BiRegisterUser = "Register for current user", BiFixAdmin = "Fix with admin permission",
        BiIntro = "Test whether your browser can reach PDM. This check is read-only and never changes anything on its own.",
        BiExtensionId = "Extension ID",
        BiHealthy = "Browser integration is healthy. The native host responds and PDM's service is connected.",
        BiDaemonIssue = "The native host works, but PDM's service is not running. Start PDM.",
        BiRegistrationMissing = "The native host is not registered for your browser. Use Repair to register it for the current user (no admin needed).",
        BiHkcuBlocked = "Your user-level registration looks correct, but the browser is not using it on this machine — a browser policy, security layer, or system environment can cause this.",
        BiForbidden = "The browser reports this extension is not allowed by the native host. Re-register with the current extension ID.",
        BiHostExited = "The native host started but exited before replying. Check the native host log.",
        BiFraming = "The native host started but communication failed (message framing).",
        BiProtocol = "PDM components are out of sync. Rebuild the matching daemon and native host.",
        FcNetworkTimeout = "Connection timed out", FcConnectionLost = "Connection lost",
        FcDnsFailed = "DNS lookup failed", FcTlsFailed = "Secure connection failed",
        FcHttp403 = "Access denied (403)", FcHttp404 = "Not found (404)",
        FcHttp429 = "Rate limited (429)", FcHttp5xx = "Server error (5xx)",
        FcHttpOther = "Unexpected server response", FcDiskFull = "Disk full",
        FcPermissionDenied = "Permission denied", FcFileMissing = "Partial file missing",
        FcSizeMismatch = "Size/validation mismatch", FcInterrupted = "Interrupted",
        FcServerErrorPage = "Link has expired", FcUnknown = "Unknown error", FcGeneric = "Failed",
        OnbTitle = "Capture downloads from your browser",
        OnbBody = "Install the browser extension and verify the connection so PDM can take over downloads directly from your browser. It only takes a minute.",
        OnbSetup = "Set up", OnbLater = "Later",
        BiUnknown = "Not checked yet.",
        BiLblHealthy = "Healthy", BiLblDaemonIssue = "PDM service not running",
        BiLblRegistrationMissing = "Registration missing", BiLblHkcuBlocked = "User-level registration not used",
        BiLblForbidden = "Extension not allowed", BiLblHostExited = "Native host exited",
        BiLblFraming = "Communication problem", BiLblProtocol = "Components out of sync",
        BiLblUnknown = "Not checked yet", BiLblDemo = "Demo mode",
        BiLblCheckFailed = "Check failed",
        BiCheckFailedSummary = "The integration check could not complete. Try again.",
        BiExtIdWatermark = "32 letters a-p, from your browser's extensions page",
        BiRowOk = "Registered; manifest valid; host present.",
        BiRowHostMissing = "Registered, but the host program is missing.",
        BiRowManifestProblem = "Registered, but manifest problem",
        BiRowNotRegistered = "Not registered.",
        BiRowWindowsOnly = "Native messaging is only checked on Windows.",
        ExtTitle = "Browser extension",
        ExtConnected = "Extension installed and connected to PDM",
        ExtNeverSeen = "No connection from the extension yet",
        ExtUnknown = "Extension status unknown",
        ExtHint = "PDM cannot read a browser's extension list; this status comes from the extension's last real connection. If you have not installed it, use the link below.",
        ExtInstallChrome = "Install for Chrome", ExtInstallFirefox = "Install for Firefox",
        ExtLastSeen = "Last connected:",
        BrCapture = "Capture downloads from the following browsers:", BrAdd = "Add browser…",
        BrAddInfo = "To add a browser, install and register the PDM extension in it (Settings → Browser → check integration).",
        BrKeys = "Customize keys to prevent or force downloading with PDM", BrKeysBtn = "Keys…",
        BrMenu = "Customize the PDM menu in browsers' right-click menu",
        BrPanels = "Customize the PDM download panel in browsers", BrEdit = "Edit…",
        StSpeedLimit = "Speed limit (KB/s)",
        StQueueSuspend = "Suspend the download queue",
        StUnlimited = "Unlimited", Save = "Save",
        CmStart = "Start Download", CmResume = "Resume Download", CmPause = "Stop Download",
        CmCancel = "Cancel Download", CmRaise = "Increase priority", CmLower = "Decrease priority", CmDetails = "Properties",
        PrTitle = "File Properties", PrType = "Type", PrStatus = "Status", PrSize = "Size",
        PrSaveTo = "Save To", PrAddr = "Address", PrDesc = "Description",
        PrFrom = "The web page from which this file was obtained:", PrReferer = "Referer",
        PrLogin = "Login", PrPass = "Password",
        PrBytes = "Bytes", PrMove = "Move", PrOpen = "Open", PrOk = "OK",
        DetTitle = "Download Status", DetStatus = "Status", DetRate = "Transfer rate", DetLeft = "Time left",
        DetGot = "Downloaded", DetResume = "Resume capability", DetConns = "Concurrent connections",
        DetPriority = "Priority", DetSource = "Source", DetSaveAs = "Save as", DetSegments = "Segments",
        Yes = "Yes", No = "No", Close = "Close",
        NotImplemented = "This feature is not implemented yet",
        RemoveTitle = "Remove from list",
        CmRemove = "Remove from list",
        RemoveMsg = "Remove the selected download from the list? The downloaded file is kept on disk.",
        RemoveActiveMsg = "Pause or cancel the download before removing it.",
        RemoveAlsoDelete = "Also delete downloaded file from disk",
        RemovePermanentWarn = "The file is erased without going to the Recycle Bin and cannot be restored.",
        CmOpenFile = "Open file",
        CmShowInFolder = "Show in folder",
        OpenNotAllowedMsg = "Only completed downloads can be opened.",
        StatusFileMissing = "File missing",
        CmRedownload = "Download again",
        FileErrNotFound = "File not found.",
        FileErrNotAFile = "The target is not a file.",
        FileErrNotAllowed = "That file operation is not allowed.",
        FileErrFailed = "The file operation failed.",
        FileErrInvalidName = "Invalid filename.",
        FileErrAlreadyExists = "A file with that name already exists.",
        NtRemovedTitle = "Removed from list",
        NtRemovedDeletedTitle = "Removed and file deleted",
        NtRemovedTrashedTitle = "Removed and file sent to Recycle Bin",
        RemoveDeleteFile = "Also delete the downloaded file",
        RemoveToTrash = "Move to Recycle Bin (recoverable)",
        RemovePermanentOpt = "Delete permanently from disk",
        CmRename = "Rename",
        RenameTitle = "Rename file",
        RenameLabel = "New file name",
        RenameNotAllowedMsg = "Only completed downloads can be renamed.",
        BulkFailedFmt = "{0} operation(s) failed.",
        SelectedCountFmt = "{0} selected",
        BulkSummaryFmt = "{0} selected, {1} updated, {2} skipped.",
        SingleOnlyMsg = "This action works on a single item only.",
        BulkPause = "Pause", BulkResume = "Resume", BulkCancel = "Cancel",
        BulkRemove = "Remove from list", BulkClear = "Clear selection",
        CmMove = "Move to…",
        MoveTitle = "Move file",
        MoveLabel = "Destination folder",
        MoveNotAllowedMsg = "Only completed downloads can be moved.",
        NtMovedTitle = "File moved",
        BulkMove = "Move",
        BulkMoveSummaryFmt = "{0} selected, {1} moved, {2} skipped.",
        BulkRemoveTitle = "Remove from list",
        BulkRemoveMsg = "Remove the selected downloads from the list/history? The files are kept on disk.",
        StFoldersGroup = "Move folders",
        StAddFolder = "Add folder…",
        StFolderDefault = "default",
        SetSpeedLimit = "Set speed limit…",
        SpeedLimitTitle = "Download speed limit",
        SpeedLimitLabel = "Max speed",
        SpeedLimitHint = "0 or empty = unlimited",
        SpeedLimitCurrentFmt = "Current: {0}",
        SpeedLimitUnlimited = "unlimited",
        SpeedLimitClear = "Clear limit",
        SpeedLimitInvalidMsg = "Invalid speed limit value.",
        DetailsSpeedLimit = "Speed limit",
        CmRetryNow = "Retry now",
        RetryNotAllowedMsg = "Only failed downloads can be retried.",
        StatusRetryWaiting = "Waiting for retry",
        DetFailure = "Failure",
        DetRetries = "Retries",
        DetNextRetry = "Next retry",
        CmRetryPolicy = "Retry policy…",
        RetryPolicyTitle = "Retry policy",
        RetryPolicyEnableLabel = "Auto-retry this download",
        RetryPolicyMaxLabel = "Max retries",
        RetryPolicyDisable = "Disable",
        RetryDefaultsInvalidMsg = "Max retries must be between 0 and 10.",
        StRetryGroup = "Auto-retry",
        StRetryEnable = "Enable for new downloads",
        StRetryMax = "Retry attempts",
        BulkRetry = "Retry selected",
        BulkRetrySummaryFmt = "{0} selected, {1} retried, {2} skipped.",
        StDiagnosticsGroup = "Bug report",
        StDiagnosticsBlurb = "Export a local bug report. The report helps diagnose crashes and download failures. It does not include full URLs, cookies, tokens, passwords, file contents, or private file paths. Nothing is uploaded automatically.",
        ExportBugReport = "Export bug report…",
        BugReportTitle = "Export bug report",
        BugReportSave = "Save report",
        BugReportSavedTitle = "Bug report saved",
        BugReportFailedMsg = "Could not save the bug report.",
        ScTime = "Time", ScRepeat = "Repeat daily",
        ScAddStart = "Add start-queue task", ScAddPause = "Add pause-active task",
        ScNoTasks = "No scheduled tasks", ScTasksTitle = "Scheduled tasks",
        ScStartQueue = "Start queue", ScPauseActive = "Pause active", ScDelete = "Delete",
        ScEnabled = "Enabled", ScDaily = "daily", ScEnable = "Enable scheduler",
        ScModeNow = "Right away", ScModeSched = "On a schedule",
        ScStartNow = "Start queue", ScStopNow = "Stop queue",
        ScRunning = "Queue is running", ScIdle = "Queue is stopped",
        ScEmptyQ = "Queue is empty — right-click a download and choose “Add to queue”.",
        ScConcurrent = "Downloads at once", ScUp = "Up", ScDown = "Down", ScRemoveQ = "Remove",
        ScPresetAll = "Every day", ScPresetWeek = "Weekdays", ScPresetEnd = "Weekend", ScPresetCustom = "Custom",
        ScSumA = "Downloads run", ScSumStart = "from", ScSumTo = "to", ScSumThen = "Then",
        ScSumNow = "The queue runs immediately, with no schedule.",
        ScSumOff = "Scheduler is off — downloads only start manually.",
        ScInQueue = "in queue",
        ScTimeTitle = "Schedule", ScStartAt = "Start at", ScStopAt = "Stop at", ScDays = "Active days",
        ScWhenDone = "When queue completes", ScNothing = "Do nothing", ScSleep = "Sleep mode",
        ScShutdown = "Shut down system",
        ScDayLabels = ["Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun"],
        TrayShow = "Show PDM", TrayExit = "Exit", TrayActive = "active",
        StMinTray = "Minimize to tray", StStartMin = "Start minimized to tray",
        StShowTray = "Show tray icon", StTrayGroup = "System tray",
        CloseToTrayNote = "PDM is still running in the tray; downloads continue.",
        StNotifyGroup = "Notifications",
        StNotifyEnable = "Enable notifications",
        StNotifyCompleted = "Notify on completed downloads",
        StNotifyFailed = "Notify on failed downloads",
        StNotifyDisconnect = "Notify on daemon disconnect",
        NtCompletedTitle = "Download completed",
        NtCompletedBody = "{0}",
        NtFailedTitle = "Download failed",
        NtFailedBody = "{0} — {1}",
        NtDisconnectTitle = "Daemon disconnected",
        NtDisconnectBody = "Downloads continue in the daemon; reconnecting…"
    };

    /// <summary>
    /// The Arabic table, using Western digits in its numbers and a two-letter abbreviation for each
    /// day in ScDayLabels. Several of its sentences that begin with a Latin program name start with
    /// an invisible right-to-left mark inside the literal, which is part of the stored text.
    /// </summary>
    public static readonly UiStrings Ar = new()
    {
        AppName = "بيرشين لإدارة التنزيلات", Ver = "v3.0",
        AddUrl = "إضافة رابط", WinMin = "تصغير", WinMax = "تكبير", WinClose = "إغلاق",
        Resume = "استئناف", Stop = "إيقاف", StopAll = "إيقاف الكل", Remove = "حذف", Options = "خيارات",
        Search = "البحث في التنزيلات…",
        StatusGroup = "الحالة", CatGroup = "الفئات",
        Scheduler = "المجدول والطابور", About = "حول PDM",
        All = "كل التنزيلات", Unfinished = "غير مكتملة", Finished = "مكتملة",
        Compressed = "مضغوطة", Documents = "مستندات", Music = "موسيقى", Programs = "برامج",
        Video = "فيديو",
        ColName = "اسم الملف", ColSize = "الحجم", ColStatus = "الحالة", ColSpeed = "السرعة",
        ColEta = "الوقت المتبقي", ColQ = "ط", ColDate = "تاريخ آخر محاولة",
        Downloading = "جارٍ التنزيل", Completed = "مكتمل", Paused = "متوقف مؤقتًا",
        Queued = "في الطابور", Error = "خطأ", Cancelled = "أُلغي",
        Active = "نشط", Done = "مكتمل", InQueue = "في الطابور",
        Empty = "لا توجد تنزيلات",
        MFile = "ملف", MDownloads = "التنزيلات", MView = "عرض", MHelp = "مساعدة",
        MReg = "التفعيل", MPauseAll = "إيقاف الكل مؤقتًا", MResumeAll = "استئناف الكل",
        MStartQ = "تشغيل الطابور", MStopQ = "إيقاف الطابور", MAddUrl = "إضافة تنزيل جديد…", MExit = "خروج",
        MDarkMode = "دعم الوضع الداكن", MHideCats = "إخفاء الفئات",
        MArrange = "ترتيب الملفات", MToolbar = "شريط الأدوات", MTray = "أيقونة شريط النظام",
        MCustomColumns = "تخصيص الأعمدة…", MFont = "الخط", MLang = "اللغة",
        MAbout = "حول PDM", MHelpTopics = "مواضيع المساعدة",
        MEnterKey = "إدخال مفتاح الترخيص…", MBuy = "شراء النسخة الكاملة",
        MByName = "اسم الملف", MBySize = "الحجم", MByStatus = "الحالة",
        MShow = "إظهار", MHide = "إخفاء", MSmall = "صغير", MNormal = "عادي", MLarge = "كبير",
        MStopAll = "إيقاف الكل", MDelDone = "حذف كل المكتملة", MFind = "بحث", MFindNext = "بحث عن التالي",
        MSpeedLimit = "محدد السرعة",
        AuTitle = "إضافة تنزيل جديد",
        AuSub = "أدخل عنوان الملف أو ألصقه من الحافظة",
        AuAddr = "عنوان التنزيل", AuCat = "الفئة",
        AuAuth = "مصادقة الخادم (اختياري)", AuUser = "اسم المستخدم", AuPass = "كلمة المرور",
        AuQueue = "الإضافة إلى الطابور بدل البدء الآن", AuAddToQueue = "الإضافة إلى الطابور",
        AuErrInvalid = "هذا العنوان ليس رابط تنزيل صالحًا — أدخل رابطًا كاملًا مثل https://example.com/file.zip",
        AuErrScheme = "الروابط المدعومة هي http و https فقط",
        StartNow = "بدء التنزيل", Later = "لاحقًا", Cancel = "إلغاء",
        AbTagline = "مدير تنزيلات سريع وآمن واحترافي",
        AbFast = "أسرع حتى 16 ضعفًا", AbFastD = "تقسيم الملفات إلى أجزاء متوازية",
        AbResume = "استئناف ذكي", AbResumeD = "استعادة التنزيلات المنقطعة",
        AbGrab = "التقاط الوسائط", AbGrabD = "التقاط الفيديو من أي موقع",
        AbSecure = "فحص أمني", AbSecureD = "فحص تلقائي للبرمجيات الخبيثة",
        UpdChannelStable = "مستقر", UpdChannelBeta = "تجريبي",
        AbCopy = "© 2026 Persian Download Manager. جميع الحقوق محفوظة.",
        AbWebsite = "الموقع الرسمي",
        ScTitle = "المجدول وطابور التنزيل",
        ScSub = "جدولة التنزيلات في ساعات الذروة المنخفضة",
        ScQueueTitle = "الطابور الرئيسي", ScAddQueue = "تنزيلات جاهزة في الطابور",
        DaemonDownTitle = "تعذّر تشغيل خدمة التنزيل.",
        DaemonDownBody = "لم يتمكن PDM من تشغيل خدمة التنزيل تلقائيًا. يُرجى المحاولة مرة أخرى.",
        Retry = "إعادة المحاولة", Reconnecting = "جارٍ إعادة الاتصال بخدمة التنزيل…", Preparing = "جارٍ تجهيز خدمة التنزيل…",
        CaptureTitle = "تم التقاط رابط من المتصفح",
        CaptureConfirm = "بدء التنزيل", CaptureDismiss = "تجاهل",
        CapDlgTitle = "معلومات ملف التنزيل",
        CapUrl = "عنوان الملف (URL)", CapCategory = "الفئة",
        CapSaveAs = "حفظ باسم",
        CapRememberPath = "تذكّر هذا المسار لهذه الفئة",
        CapNotes = "الوصف", CapLater = "التنزيل لاحقًا", CapSizeUnknown = "غير معروف",
        FmQuality = "الجودة والصيغة", FmLoading = "جارٍ جلب الصيغ…",
        ProgFragments = "الأجزاء", ProgMerging = "جارٍ دمج الصوت والفيديو…",
        ProgHide = "إخفاء", ProgOpenFolder = "فتح المجلد عند الانتهاء",
        ProgQueueSuspended = "الطابور متوقف", ProgResumeQueue = "استئناف الطابور",
        ProgStartNow = "ابدأ الآن", ProgWaitingSlot = "في انتظار مكان شاغر",
        ProgRestart = "إعادة بدء التنزيل",
        ProgNoRange = "هذا الخادم لا يدعم الاستئناف أو الاتصالات المتعددة",
        PgTabStatus = "حالة التنزيل", PgTabLimit = "محدد السرعة", PgTabDone = "بعد الانتهاء",
        SlCurrent = "معدل النقل الحالي", SlUse = "استخدام محدد السرعة",
        SlMax = "أقصى سرعة تنزيل", SlUnit = "ك.ب/ث",
        SlRemember = "تذكّر إعدادات محدد السرعة لهذا الملف",
        OcTitle = "عند اكتمال التنزيل:", OcNothing = "لا تفعل شيئًا", OcOpen = "فتح الملف",
        OcFolder = "فتح المجلد", OcClose = "إغلاق هذه النافذة", OcVirus = "فحص الفيروسات بعد الانتهاء",
        PgConnLabel = "الاتصال", DemoBadge = "وضع العرض", DemoActionNote = "وضع العرض: لم يتم إرسال الإجراء إلى الخدمة",
        StTitle = "الإعدادات", StCatGeneral = "عام", StCatDownload = "الحفظ في",
        StCatConnection = "الاتصال", StCatNotify = "الإشعارات", StCatProxy = "الوكيل",
        StCatBrowser = "المتصفح", StCatFileTypes = "أنواع الملفات",
        StConnGroup = "إعداد الاتصال",
        StDownloadGroup = "الفئات وأنواع الملفات والمجلدات",
        StDlFolder = "مجلد التنزيل الافتراضي لهذه الفئة",
        SvTitle = "الحفظ في…", SvGeneral = "عام", SvNew = "جديد", SvEdit = "تعديل…",
        SvTypesLabel = "توضع أنواع الملفات هذه تلقائيًا في هذه الفئة:",
        SvGeneralTypes = "الملفات التي لا تنتمي إلى أي فئة أخرى",
        SvOtherTypes = "ملفات أخرى لا تنتمي إلى أي فئة أخرى",
        SvBrowse = "استعراض…",
        SvFollowLast = "تغيير مجلد هذه الفئة إلى آخر مجلد تم اختياره",
        StGeneralGroup = "سلوك التطبيق",
        SetAutostart = "بدء التنزيلات تلقائيًا عند إضافتها",
        SetResume = "تفعيل استئناف التنزيلات غير المكتملة",
        SetClip = "مراقبة الحافظة بحثًا عن الروابط",
        SetBrowser = "التكامل مع المتصفح",
        SetConfirm = "التأكيد قبل حذف الملفات",
        SetDoubleClickOpen = "فتح الملف بالنقر المزدوج على تنزيل مكتمل",
        UpdCheck = "التحقق من التحديثات",
        UpdChecking = "جارٍ التحقق…",
        UpdNoneFmt = "أنت تستخدم أحدث إصدار ({0}).",
        UpdAvailableFmt = "الإصدار {0} متاح — نزّله وثبّته يدويًا.",
        UpdCritical = "هذا تحديث حرج.",
        UpdPauseFirst = "أوقف التنزيلات أو أنهها قبل التحديث.",
        UpdError = "فشل التحقق من التحديثات.",
        UpdNotConfigured = "لم يتم إعداد مصدر التحديث بعد.",
        UpdOpenPage = "صفحة التنزيل",
        UpdAvail = "يتوفر إصدار جديد!",
        UpdUpToDateTitle = "أنت على أحدث إصدار", UpdCheckFailedTitle = "فشل التحقق من التحديث",
        UpdDownloadFailedTitle = "فشل تنزيل التحديث",
        UpdDownloadFailedMsg = "تعذر تنزيل حزمة التحديث. تحقق من اتصالك بالإنترنت وحاول مرة أخرى.",
        UpdDownloadNotFoundMsg = "لم يتم العثور على ملف التحديث على الخادم. هذه مشكلة من جانب الخادم وستُحل قريبًا.",
        UpdDownloadCorruptMsg = "فشل التحقق من الملف الذي تم تنزيله وتم حذفه. حاول مرة أخرى.",
        UpdUpdatedOkTitle = "اكتمل التحديث",
        UpdUpdatedOkFmt = "تم تحديث PDM بنجاح إلى الإصدار {0}.",
        UpdCheckingSub = "جارٍ الاتصال بخادم تحديث PDM", UpdUpToDateSub = "لم يتم العثور على تحديثات جديدة.",
        UpdRecheck = "إعادة التحقق", UpdAutoCheck = "التحقق من التحديثات تلقائيًا",
        UpdWhats = "الجديد في هذا الإصدار",
        UpdNow = "تنزيل التحديث", UpdLater = "لاحقًا",
        UpdDownload = "تنزيل التحديث", UpdDownloading = "جارٍ تنزيل التحديث…",
        UpdVerifying = "جارٍ التحقق من السلامة…", UpdCancelDownload = "إلغاء",
        UpdCancelled = "أُلغي التنزيل.", UpdReady = "تم التنزيل والتحقق — جاهز للتثبيت.",
        UpdReadyTitle = "حزمة التحديث جاهزة",
        UpdReadyVersion = "الإصدار",
        UpdReadyZipNote = "هذه حزمة ZIP محمولة. التثبيت التلقائي غير متاح بعد — الملف الذي تم التحقق منه محفوظ على جهازك ولم يتم تشغيله.",
        UpdReadyFilename = "اسم الملف",
        UpdReadySize = "الحجم",
        UpdReadyChecksum = "SHA-256",
        UpdReadyLocation = "حُفظ في",
        UpdOpenFolder = "إظهار في المجلد",
        UpdReadyBanner = "التحديث جاهز للتثبيت",
        UpdInstallRestart = "تثبيت وإعادة تشغيل",
        UpdInstallStarted = "بدأ المثبّت. اتبع خطواته لإكمال التحديث.",
        UpdInstallTampered = "تغيّر ملف التحديث بعد التحقق منه. نزّله مرة أخرى.",
        UpdInstallFailed = "تعذّر تشغيل المثبّت. استخدم \"إظهار في المجلد\".",
        UpdDownloadSize = "حجم التنزيل",
        UpdRetry = "إعادة المحاولة",
        UpdFeedUnavailable = "مصدر تحديثات {0} غير متاح بعد.",
        UpdStoreAvailable = "يتوفر تحديث عبر متجر Microsoft.",
        UpdStoreCheckUnavailable = "التحقق التلقائي غير متاح في هذه النسخة؛ تأتي التحديثات من متجر Microsoft.",
        UpdSource = "مصدر التثبيت", UpdSourceStore = "متجر Microsoft", UpdSourceDirect = "الموقع الرسمي",
        UpdSourceTest = "اختبار", UpdChannel = "القناة", UpdLastCheck = "آخر تحقق",
        UpdOpenStore = "فتح متجر Microsoft",
        UpdUnsignedWarn = "هذه النسخة غير موقّعة رقميًا. قد يعرض Windows تحذير \"ناشر غير معروف\" أثناء التثبيت اليدوي.",
        StProxyGroup = "إعدادات الشبكة", StProxyHost = "مضيف الوكيل", StProxyPort = "المنفذ",
        StProxyPlaceholder = "دعم الوكيل غير متاح بعد.",
        StMaxDl = "أقصى عدد تنزيلات متزامنة",
        StMaxConnections = "أقصى عدد اتصالات لكل تنزيل",
        StFileTypesGroup = "أنواع الملفات القابلة للتنزيل",
        StFileTypes = "بدء تنزيل أنواع الملفات التالية تلقائيًا:",
        StFileTypesHint = "(افصل بين الأسماء بمسافات)", StFileTypesDefault = "الافتراضي",
        StSiteExclusions = "لا تبدأ التنزيل تلقائيًا من المواقع التالية:",
        FtAddr = "لا تبدأ التنزيل تلقائيًا من العناوين التالية:", FtEditList = "تعديل القائمة…",
        StBrowserGroup = "التكامل مع المتصفح والنظام",
        StBrowserStoreUnavailable = "التكامل مع المتصفح غير متاح في نسخة متجر Microsoft. للحصول على إضافة المتصفح، ثبّت النسخة المباشرة من الموقع الرسمي.",
        StBrowserRepair = "إصلاح التكامل مع المتصفح",
        StBrowserRepairOk = "تم فحص التكامل مع المتصفح وإصلاحه.",
        BiDiagCopied = "تم نسخ معلومات التشخيص إلى الحافظة.",
        StBrowserRepairFail = "تعذّر إكمال الإصلاح. يُرجى المحاولة لاحقًا.",
        StBrowserRepairUnavailable = "هذا الإجراء غير متاح في هذه النسخة.",
        StBrowserStateReady = "جاهز", StBrowserStateRepaired = "تم الإصلاح",
        StBrowserStateUnavailable = "غير متاح",
        StBrowserStartupConnected = "متصل", StBrowserStartupRepairNeeded = "يحتاج إلى إصلاح",
        StBrowserStartupConnectedSummary = "تسجيل التكامل مع المتصفح صالح ومكتمل.",
        StBrowserStartupRepairSummary = "تسجيل التكامل مع المتصفح غير مكتمل. استخدم \"إصلاح التكامل مع المتصفح\".",
        FrTitle = "مساعد إعداد PDM",
        FrStepWelcome = "أهلًا بك", FrStepExtension = "إضافة المتصفح", FrStepVerify = "التحقق من الاتصال",
        FrStepFinish = "إنهاء",
        FrWelcomeTitle = "أهلًا بك في بيرشين لإدارة التنزيلات",
        FrWelcomeBody = "‏PDM جاهز للتنزيل فورًا. يقوم هذا المساعد بإعداد إضافة المتصفح (لالتقاط التنزيلات من متصفحك) والتحقق من الاتصال.",
        FrWelcomeHint = "اضغط \"التالي\" للمتابعة. يمكنك تخطي هذه الخطوة في أي وقت.",
        FrExtTitle = "إضافة المتصفح",
        FrExtBody = "التنزيلات العادية لا تحتاج إلى الإضافة، لكن التقاط التنزيلات ومقاطع الفيديو من المتصفح يحتاج إليها. تُثبَّت الإضافة من متجر متصفحك الرسمي فقط.",
        FrExtInstallChrome = "التثبيت لمتصفح Chrome", FrExtInstallEdge = "التثبيت لمتصفح Edge",
        FrExtInstallFirefox = "التثبيت لمتصفح Firefox",
        FrExtNoBrowser = "لم يتم العثور على متصفح مدعوم. بعد تثبيت Chrome أو Edge أو Firefox، افتح هذا المساعد مرة أخرى من الإعدادات.",
        FrExtNeverSilent = "لا يثبّت PDM أي إضافة دون موافقتك؛ تُفتح صفحة المتجر الرسمية في متصفحك.",
        FrVerifyTitle = "التحقق من الاتصال", FrVerifyBody = "بعد تثبيت الإضافة، تحقق من الاتصال بين متصفحك وPDM.",
        FrVerifyRun = "التحقق من الاتصال",
        FrVerifyRegistration = "تسجيل التكامل مع المتصفح", FrVerifyHost = "استجابة مضيف المراسلة الأصلية",
        FrVerifyDaemon = "خدمة التنزيل",
        FrVerifyPopupHint = "لاختبار كامل من البداية إلى النهاية، اضغط أيقونة PDM في متصفحك — يجب أن تكون نقطة الحالة خضراء، وأن يفتح زر \"فتح PDM\" التطبيق.",
        FrConnected = "متصل", FrRepairNeeded = "يحتاج إلى إصلاح",
        FrPolicyBlocked = "مقيَّد بسياسة المتصفح أو طبقة أمان النظام",
        FrFinishTitle = "اكتمل الإعداد",
        FrFinishBody = "‏PDM جاهز. يبقى هذا المساعد متاحًا في الإعدادات ← المتصفح. تُجلب أدوات تنزيل الفيديو (yt-dlp وffmpeg) من مصادرها الرسمية عند أول استخدام.",
        FrBack = "السابق", FrNext = "التالي", FrSkip = "تخطٍ", FrDone = "إنهاء",
        StBrowserRunWizard = "تشغيل مساعد الإعداد",
        BrEnabled = "التكامل المتقدم مع المتصفح مفعّل",
        BrNotConnected = "المتصفح غير متصل", BrRestart = "إعادة التشغيل",
        BrLaunch = "تشغيل PDM عند بدء Windows",
        BrClip = "بدء تنزيل الروابط المنسوخة إلى الحافظة تلقائيًا",
        BiCheck = "فحص التكامل", BiCopyDiag = "نسخ معلومات التشخيص",
        BiRegisterUser = "التسجيل للمستخدم الحالي", BiFixAdmin = "الإصلاح بصلاحية المسؤول",
        BiIntro = "اختبر ما إذا كان متصفحك يستطيع الوصول إلى PDM. هذا الفحص للقراءة فقط ولا يغيّر أي شيء من تلقاء نفسه.",
        BiExtensionId = "معرّف الإضافة",
        BiHealthy = "التكامل مع المتصفح سليم. مضيف المراسلة يستجيب وخدمة PDM متصلة.",
        BiDaemonIssue = "مضيف المراسلة يعمل، لكن خدمة PDM غير مشغّلة. شغّل PDM.",
        BiRegistrationMissing = "مضيف المراسلة غير مسجّل لمتصفحك. استخدم \"إصلاح\" لتسجيله للمستخدم الحالي (لا يحتاج صلاحية مسؤول).",
        BiHkcuBlocked = "يبدو تسجيلك على مستوى المستخدم صحيحًا، لكن المتصفح لا يستخدمه على هذا الجهاز — قد يكون السبب سياسة متصفح أو طبقة أمان أو بيئة النظام.",
        BiForbidden = "يفيد المتصفح بأن هذه الإضافة غير مسموح بها لدى مضيف المراسلة. أعد التسجيل بمعرّف الإضافة الحالي.",
        BiHostExited = "بدأ مضيف المراسلة لكنه أُغلق قبل الرد. راجع سجل مضيف المراسلة.",
        BiFraming = "بدأ مضيف المراسلة لكن فشل الاتصال (تنسيق الرسائل).",
        BiProtocol = "مكوّنات PDM غير متطابقة. أعد بناء الخدمة ومضيف المراسلة المتوافقين.",
        OnbTitle = "التقاط التنزيلات من متصفحك",
        OnbBody = "ثبّت إضافة المتصفح وتحقق من الاتصال ليتولى PDM التنزيلات مباشرة من متصفحك. لن يستغرق الأمر سوى دقيقة.",
        OnbSetup = "إعداد", OnbLater = "لاحقًا",
        BiUnknown = "لم يتم الفحص بعد.",
        BiLblHealthy = "سليم", BiLblDaemonIssue = "خدمة PDM غير مشغّلة",
        BiLblRegistrationMissing = "التسجيل مفقود", BiLblHkcuBlocked = "التسجيل على مستوى المستخدم غير مستخدَم",
        BiLblForbidden = "الإضافة غير مسموح بها", BiLblHostExited = "أُغلق مضيف المراسلة",
        BiLblFraming = "مشكلة في الاتصال", BiLblProtocol = "المكوّنات غير متطابقة",
        BiLblUnknown = "لم يتم الفحص بعد", BiLblDemo = "وضع العرض",
        BiLblCheckFailed = "فشل الفحص",
        BiCheckFailedSummary = "تعذّر إكمال فحص التكامل. حاول مرة أخرى.",
        BiExtIdWatermark = "32 حرفًا من a إلى p، من صفحة إضافات متصفحك",
        BiRowOk = "مسجّل؛ الملف التعريفي صالح؛ المضيف موجود.",
        BiRowHostMissing = "مسجّل، لكن برنامج المضيف مفقود.",
        BiRowManifestProblem = "مسجّل، لكن هناك مشكلة في الملف التعريفي",
        BiRowNotRegistered = "غير مسجّل.",
        BiRowWindowsOnly = "يتم فحص المراسلة الأصلية على Windows فقط.",
        ExtTitle = "إضافة المتصفح",
        ExtConnected = "الإضافة مثبّتة ومتصلة بـPDM",
        ExtNeverSeen = "لم يُرصد أي اتصال من الإضافة بعد",
        ExtUnknown = "حالة الإضافة غير معروفة",
        ExtHint = "لا يستطيع PDM قراءة قائمة إضافات المتصفح؛ هذه الحالة مبنية على آخر اتصال فعلي للإضافة. إن لم تكن قد ثبّتها، فاستخدم الرابط أدناه.",
        ExtInstallChrome = "التثبيت لمتصفح Chrome", ExtInstallFirefox = "التثبيت لمتصفح Firefox",
        ExtLastSeen = "آخر اتصال:",
        BrCapture = "التقاط التنزيلات من المتصفحات التالية:", BrAdd = "إضافة متصفح…",
        BrAddInfo = "لإضافة متصفح، ثبّت إضافة PDM وسجّلها فيه (الإعدادات ← المتصفح ← فحص التكامل).",
        BrKeys = "تخصيص المفاتيح لمنع التنزيل بـPDM أو فرضه", BrKeysBtn = "المفاتيح…",
        BrMenu = "تخصيص قائمة PDM في قائمة النقر الأيمن بالمتصفح",
        BrPanels = "تخصيص لوحة تنزيل PDM في المتصفحات", BrEdit = "تعديل…",
        StSpeedLimit = "حد السرعة (ك.ب/ث)",
        StQueueSuspend = "إيقاف طابور التنزيل",
        StUnlimited = "غير محدود", Save = "حفظ",
        CmStart = "بدء التنزيل", CmResume = "استئناف التنزيل", CmPause = "إيقاف التنزيل",
        CmCancel = "إلغاء التنزيل", CmRaise = "رفع الأولوية", CmLower = "خفض الأولوية", CmDetails = "الخصائص",
        PrTitle = "خصائص الملف", PrType = "النوع", PrStatus = "الحالة", PrSize = "الحجم",
        PrSaveTo = "الحفظ في", PrAddr = "العنوان", PrDesc = "الوصف",
        PrFrom = "صفحة الويب التي أُخذ منها هذا الملف:", PrReferer = "المُحيل",
        PrLogin = "اسم الدخول", PrPass = "كلمة المرور",
        PrBytes = "بايت", PrMove = "نقل", PrOpen = "فتح", PrOk = "موافق",
        DetTitle = "حالة التنزيل", DetStatus = "الحالة", DetRate = "معدل النقل", DetLeft = "الوقت المتبقي",
        DetGot = "تم تنزيله", DetResume = "إمكانية الاستئناف", DetConns = "الاتصالات المتزامنة",
        DetPriority = "الأولوية", DetSource = "المصدر", DetSaveAs = "حفظ باسم", DetSegments = "الأجزاء",
        Yes = "نعم", No = "لا", Close = "إغلاق",
        NotImplemented = "هذه الميزة غير مطبّقة بعد",
        RemoveTitle = "الإزالة من القائمة",
        RemoveMsg = "هل تريد إزالة التنزيل المحدد من القائمة؟ يبقى الملف المنزَّل على القرص.",
        RemoveActiveMsg = "أوقف التنزيل مؤقتًا أو ألغِه قبل إزالته.",
        CmRemove = "الإزالة من القائمة",
        RemoveAlsoDelete = "حذف الملف المنزَّل من القرص أيضًا",
        RemovePermanentWarn = "يُمحى الملف دون المرور بسلة المحذوفات ولا يمكن استعادته.",
        CmOpenFile = "فتح الملف",
        CmShowInFolder = "إظهار في المجلد",
        OpenNotAllowedMsg = "يمكن فتح التنزيلات المكتملة فقط.",
        StatusFileMissing = "الملف غير موجود",
        CmRedownload = "تنزيل مرة أخرى",
        FileErrNotFound = "لم يتم العثور على الملف.",
        FileErrNotAFile = "الهدف ليس ملفًا.",
        FileErrNotAllowed = "هذه العملية على الملف غير مسموح بها.",
        FileErrFailed = "فشلت العملية على الملف.",
        FileErrInvalidName = "اسم الملف غير صالح.",
        FileErrAlreadyExists = "يوجد ملف بهذا الاسم بالفعل.",
        NtRemovedTitle = "أُزيل من القائمة",
        NtRemovedDeletedTitle = "أُزيل وحُذف الملف",
        NtRemovedTrashedTitle = "أُزيل ونُقل الملف إلى سلة المحذوفات",
        RemoveDeleteFile = "حذف الملف المنزَّل أيضًا",
        RemoveToTrash = "النقل إلى سلة المحذوفات (قابل للاستعادة)",
        RemovePermanentOpt = "الحذف نهائيًا من القرص",
        CmRename = "إعادة تسمية",
        RenameTitle = "إعادة تسمية الملف",
        RenameLabel = "اسم الملف الجديد",
        RenameNotAllowedMsg = "يمكن إعادة تسمية التنزيلات المكتملة فقط.",
        BulkFailedFmt = "فشلت {0} عملية.",
        SelectedCountFmt = "{0} محدد",
        BulkSummaryFmt = "{0} محدد، {1} تم تحديثه، {2} تم تخطيه.",
        SingleOnlyMsg = "يعمل هذا الإجراء على عنصر واحد فقط.",
        BulkPause = "إيقاف مؤقت", BulkResume = "استئناف", BulkCancel = "إلغاء",
        BulkRemove = "الإزالة من القائمة", BulkClear = "إلغاء التحديد",
        CmMove = "نقل إلى…",
        MoveTitle = "نقل الملف",
        MoveLabel = "مجلد الوجهة",
        MoveNotAllowedMsg = "يمكن نقل التنزيلات المكتملة فقط.",
        NtMovedTitle = "تم نقل الملف",
        BulkMove = "نقل",
        BulkMoveSummaryFmt = "{0} محدد، {1} تم نقله، {2} تم تخطيه.",
        BulkRemoveTitle = "الإزالة من القائمة",
        BulkRemoveMsg = "هل تريد إزالة التنزيلات المحددة من القائمة/السجل؟ تبقى الملفات على القرص.",
        StFoldersGroup = "مجلدات النقل",
        StAddFolder = "إضافة مجلد…",
        StFolderDefault = "افتراضي",
        SetSpeedLimit = "تعيين حد السرعة…",
        SpeedLimitTitle = "حد سرعة التنزيل",
        SpeedLimitLabel = "أقصى سرعة",
        SpeedLimitHint = "0 أو فارغ = غير محدود",
        SpeedLimitCurrentFmt = "الحالي: {0}",
        SpeedLimitUnlimited = "غير محدود",
        SpeedLimitClear = "إزالة الحد",
        SpeedLimitInvalidMsg = "قيمة حد السرعة غير صالحة.",
        DetailsSpeedLimit = "حد السرعة",
        CmRetryNow = "إعادة المحاولة الآن",
        RetryNotAllowedMsg = "يمكن إعادة محاولة التنزيلات الفاشلة فقط.",
        StatusRetryWaiting = "في انتظار إعادة المحاولة",
        DetFailure = "الفشل",
        DetRetries = "المحاولات",
        DetNextRetry = "المحاولة التالية",
        CmRetryPolicy = "سياسة إعادة المحاولة…",
        RetryPolicyTitle = "سياسة إعادة المحاولة",
        RetryPolicyEnableLabel = "إعادة المحاولة تلقائيًا لهذا التنزيل",
        RetryPolicyMaxLabel = "أقصى عدد للمحاولات",
        RetryPolicyDisable = "تعطيل",
        RetryDefaultsInvalidMsg = "يجب أن يكون أقصى عدد للمحاولات بين 0 و10.",
        StRetryGroup = "إعادة المحاولة التلقائية",
        StRetryEnable = "تفعيلها للتنزيلات الجديدة",
        StRetryMax = "عدد المحاولات",
        BulkRetry = "إعادة محاولة المحدد",
        BulkRetrySummaryFmt = "{0} محدد، {1} أُعيدت محاولته، {2} تم تخطيه.",
        StDiagnosticsGroup = "تقرير الأخطاء",
        StDiagnosticsBlurb = "تصدير تقرير أخطاء محلي. يساعد التقرير في تشخيص الأعطال وفشل التنزيلات. لا يتضمن الروابط الكاملة أو ملفات تعريف الارتباط أو الرموز أو كلمات المرور أو محتويات الملفات أو المسارات الخاصة. ولا يُرفع أي شيء تلقائيًا.",
        ExportBugReport = "تصدير تقرير الأخطاء…",
        BugReportTitle = "تصدير تقرير الأخطاء",
        BugReportSave = "حفظ التقرير",
        BugReportSavedTitle = "تم حفظ تقرير الأخطاء",
        BugReportFailedMsg = "تعذّر حفظ تقرير الأخطاء.",
        ScTime = "الوقت", ScRepeat = "التكرار يوميًا",
        ScAddStart = "إضافة مهمة تشغيل الطابور", ScAddPause = "إضافة مهمة إيقاف النشط",
        ScNoTasks = "لا توجد مهام مجدولة", ScTasksTitle = "المهام المجدولة",
        ScStartQueue = "تشغيل الطابور", ScPauseActive = "إيقاف النشط", ScDelete = "حذف",
        ScEnabled = "مفعّلة", ScDaily = "يوميًا", ScEnable = "تفعيل المجدول",
        ScModeNow = "فورًا", ScModeSched = "حسب جدول",
        ScStartNow = "تشغيل الطابور", ScStopNow = "إيقاف الطابور",
        ScRunning = "الطابور قيد التشغيل", ScIdle = "الطابور متوقف",
        ScEmptyQ = "الطابور فارغ — انقر بزر الفأرة الأيمن على تنزيل واختر «إضافة إلى الطابور».",
        ScConcurrent = "تنزيلات متزامنة", ScUp = "أعلى", ScDown = "أسفل", ScRemoveQ = "إزالة من الطابور",
        ScPresetAll = "كل يوم", ScPresetWeek = "أيام العمل", ScPresetEnd = "عطلة الأسبوع", ScPresetCustom = "مخصص",
        ScSumA = "تعمل التنزيلات", ScSumStart = "من الساعة", ScSumTo = "حتى", ScSumThen = "ثم",
        ScSumNow = "يعمل الطابور فورًا دون جدولة.",
        ScSumOff = "المجدول متوقف — تبدأ التنزيلات يدويًا فقط.",
        ScInQueue = "في الطابور",
        ScTimeTitle = "الجدولة", ScStartAt = "البدء في الساعة", ScStopAt = "التوقف في الساعة",
        ScDays = "الأيام الفعالة",
        ScWhenDone = "بعد اكتمال الطابور", ScNothing = "لا شيء", ScSleep = "وضع السكون",
        ScShutdown = "إيقاف تشغيل النظام",
        ScDayLabels = ["سب", "أح", "إث", "ثل", "أر", "خم", "جم"],
        TrayShow = "إظهار PDM", TrayExit = "خروج", TrayActive = "نشط",
        StMinTray = "التصغير إلى شريط النظام", StStartMin = "البدء مصغّرًا في شريط النظام",
        StShowTray = "إظهار أيقونة شريط النظام", StTrayGroup = "شريط النظام",
        CloseToTrayNote = "‏PDM لا يزال يعمل في شريط النظام؛ التنزيلات مستمرة.",
        StNotifyGroup = "الإشعارات",
        StNotifyEnable = "تفعيل الإشعارات",
        StNotifyCompleted = "إشعار عند اكتمال التنزيلات",
        StNotifyFailed = "إشعار عند فشل التنزيلات",
        StNotifyDisconnect = "إشعار عند انقطاع الاتصال بالخدمة",
        NtCompletedTitle = "اكتمل التنزيل",
        NtCompletedBody = "{0}",
        NtFailedTitle = "فشل التنزيل",
        NtFailedBody = "{0} — {1}",
        NtDisconnectTitle = "انقطع الاتصال بالخدمة",
        NtDisconnectBody = "التنزيلات مستمرة في الخدمة؛ جارٍ إعادة الاتصال…",
        FcNetworkTimeout = "انتهت مهلة الاتصال", FcConnectionLost = "انقطع الاتصال",
        FcDnsFailed = "فشل البحث في DNS", FcTlsFailed = "فشل الاتصال الآمن",
        FcHttp403 = "تم رفض الوصول (403)", FcHttp404 = "غير موجود (404)",
        FcHttp429 = "تم تقييد عدد الطلبات (429)", FcHttp5xx = "خطأ في الخادم (5xx)",
        FcHttpOther = "استجابة غير متوقعة من الخادم", FcDiskFull = "القرص ممتلئ",
        FcPermissionDenied = "تم رفض الإذن", FcFileMissing = "الملف الجزئي مفقود",
        FcSizeMismatch = "عدم تطابق الحجم أو التحقق",
        FcInterrupted = "انقطع", FcServerErrorPage = "انتهت صلاحية الرابط",
        FcUnknown = "خطأ غير معروف", FcGeneric = "فشل"
    };
}
