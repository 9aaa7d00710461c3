/*
 * Loads all of the console's images once, in the static constructor, from resources under the
 * application's Images folder, and exposes each one through a read-only static property. Names
 * ending in .ico go through GetIcon, which opens the resource stream, reads it with the
 * System.Drawing Icon class and converts the result; names ending in .png go through GetPng, which
 * lets WPF build a BitmapImage directly from the URI. Both loaders use GetUri to turn a relative
 * name such as "32/Copy.png" into a pack URI, and both return null instead of throwing. The static
 * fields are the only shared state and are written only during type initialization, so each
 * property returns the same instance on every call.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;

namespace QuabeNix.ZALVOTODeploy
{
   /// <summary>
   /// The images fall into three sets that follow the resource folders. Unsuffixed members come
   /// from files directly under Images: most are .ico, and the splash and Welcome images are .png.
   /// Members ending in 16 come from Images/16, and members ending in 32 come from Images/32, all
   /// as .png. The sets do not match one for one. AALogo, DeploymentToJob, Mailbox, MainIcon and
   /// ZALVOTOInventory have no 32 member, and LibraryUpdate32 and PackageUpdate32 have no
   /// unsuffixed member.
   /// </summary>
   [PublicAPI]
   public static class ConsoleIcons
   {
      /// <summary>
      /// Backing fields for the unsuffixed images. Because they are static readonly, only the
      /// static constructor below can assign them. After it finishes, each one holds either the
      /// decoded image or null, if its loader caught an exception.
      /// </summary>
      private static readonly BitmapImage _aALogo;
      private static readonly BitmapImage _activeDirectory;
      private static readonly BitmapImage _categories;
      private static readonly BitmapImage _category;
      private static readonly BitmapImage _commandStep;
      private static readonly BitmapImage _commandStepAdd;
      private static readonly BitmapImage _computer;
      private static readonly BitmapImage _copy;
      private static readonly BitmapImage _cut;
      private static readonly BitmapImage _database;
      private static readonly BitmapImage _delete;
      private static readonly BitmapImage _deployment;
      private static readonly BitmapImage _deploymentAdd;
      private static readonly BitmapImage _deploymentFail;
      private static readonly BitmapImage _deploymentStart;
      private static readonly BitmapImage _deploymentSuccess;
      private static readonly BitmapImage _deploymentToJob;
      private static readonly BitmapImage _deploymentWarning;
      private static readonly BitmapImage _download;
      private static readonly BitmapImage _edit;
      private static readonly BitmapImage _error;
      private static readonly BitmapImage _export;
      private static readonly BitmapImage _file;
      private static readonly BitmapImage _folder;
      private static readonly BitmapImage _folderNew;
      private static readonly BitmapImage _help;
      private static readonly BitmapImage _import;
      private static readonly BitmapImage _installStep;
      private static readonly BitmapImage _installStepAdd;
      private static readonly BitmapImage _key;
      private static readonly BitmapImage _keyInvalid;
      private static readonly BitmapImage _library;
      private static readonly BitmapImage _license;
      private static readonly BitmapImage _mailbox;
      private static readonly BitmapImage _mainIcon;
      private static readonly BitmapImage _nestedPackage;
      private static readonly BitmapImage _nestedPackageNew;
      private static readonly BitmapImage _ok;
      private static readonly BitmapImage _options;
      private static readonly BitmapImage _package;
      private static readonly BitmapImage _packageNew;
      private static readonly BitmapImage _paste;
      private static readonly BitmapImage _zalvoToDatabase;
      private static readonly BitmapImage _zalvoToInventory;
      private static readonly BitmapImage _zalvoToInventoryADCollection;
      private static readonly BitmapImage _zalvoToInventoryADCollectionRoot;
      private static readonly BitmapImage _zalvoToInventoryComputer;
      private static readonly BitmapImage _zalvoToInventoryDynamicCollection;
      private static readonly BitmapImage _zalvoToInventoryDynamicCollectionFolder;
      private static readonly BitmapImage _zalvoToInventoryStaticCollection;
      private static readonly BitmapImage _zalvoToInventoryStaticCollectionFolder;
      private static readonly BitmapImage _preferences;
      private static readonly BitmapImage _print;
      private static readonly BitmapImage _printPreview;
      private static readonly BitmapImage _proWarning;
      private static readonly BitmapImage _rebootStep;
      private static readonly BitmapImage _rebootStepNew;
      private static readonly BitmapImage _refresh;
      private static readonly BitmapImage _retryFailed;
      private static readonly BitmapImage _running;
      private static readonly BitmapImage _save;
      private static readonly BitmapImage _schedule;
      private static readonly BitmapImage _scheduleAdd;
      private static readonly BitmapImage _scheduleDisabled;
      private static readonly BitmapImage _server;
      private static readonly BitmapImage _sleepStep;
      private static readonly BitmapImage _sleepStepNew;
      private static readonly BitmapImage _spiceworks;
      /// <summary>
      /// Splash3 and SplashBackground sit among fields that are mostly filled from .ico files, but
      /// they are loaded from .png. Switching either resource to .ico would also mean switching its
      /// loader in the static constructor to GetIcon.
      /// </summary>
      private static readonly BitmapImage _splash3;
      private static readonly BitmapImage _splashBackground;
      private static readonly BitmapImage _step;
      private static readonly BitmapImage _stepNew;
      private static readonly BitmapImage _stop;
      private static readonly BitmapImage _subscriptionWarning;
      private static readonly BitmapImage _targetList;
      private static readonly BitmapImage _targetListNew;
      private static readonly BitmapImage _vendor;
      private static readonly BitmapImage _vendors;
      private static readonly BitmapImage _warning;
      /// <summary>
      /// All of the Welcome fields are filled by GetPng from .png files placed directly under
      /// Images, not in a size subfolder.
      /// </summary>
      private static readonly BitmapImage _welcomeAA;
      private static readonly BitmapImage _welcomeDocumentation;
      private static readonly BitmapImage _welcomeForum;
      private static readonly BitmapImage _welcomeHeader;
      private static readonly BitmapImage _welcomeLibrary;
      private static readonly BitmapImage _welcomeLogo;
      private static readonly BitmapImage _welcomePackage;
      private static readonly BitmapImage _welcomePro;
      private static readonly BitmapImage _welcomeSpiceworks;
      private static readonly BitmapImage _welcomeTwitter;
      private static readonly BitmapImage _welcomeVideo;
      /// <summary>
      /// Fields ending in 16 hold images from Images/16. The lowercase property names close16,
      /// maximize16, minimize16 and restore16 match the lowercase file names they load.
      /// </summary>
      private static readonly BitmapImage _close16;
      private static readonly BitmapImage _inventoryIcon16;
      private static readonly BitmapImage _inventoryLogo16;
      private static readonly BitmapImage _maximize16;
      private static readonly BitmapImage _minimize16;
      private static readonly BitmapImage _restore16;
      /// <summary>
      /// Fields ending in 32 hold the .png files under Images/32. Most share a name with an
      /// unsuffixed image, but they are separate objects loaded from separate files, so replacing
      /// one file does not change its twin.
      /// </summary>
      private static readonly BitmapImage _activeDirectory32;
      private static readonly BitmapImage _categories32;
      private static readonly BitmapImage _category32;
      private static readonly BitmapImage _commandStep32;
      private static readonly BitmapImage _commandStepAdd32;
      private static readonly BitmapImage _computer32;
      private static readonly BitmapImage _copy32;
      private static readonly BitmapImage _cut32;
      private static readonly BitmapImage _database32;
      private static readonly BitmapImage _delete32;
      private static readonly BitmapImage _deployment32;
      private static readonly BitmapImage _deploymentAdd32;
      private static readonly BitmapImage _deploymentFail32;
      private static readonly BitmapImage _deploymentStart32;
      private static readonly BitmapImage _deploymentSuccess32;
      private static readonly BitmapImage _deploymentWarning32;
      private static readonly BitmapImage _download32;
      private static readonly BitmapImage _edit32;
      private static readonly BitmapImage _error32;
      private static readonly BitmapImage _export32;
      private static readonly BitmapImage _file32;
      private static readonly BitmapImage _folder32;
      private static readonly BitmapImage _folderNew32;
      private static readonly BitmapImage _help32;
      private static readonly BitmapImage _import32;
      private static readonly BitmapImage _installStep32;
      private static readonly BitmapImage _installStepAdd32;
      private static readonly BitmapImage _key32;
      private static readonly BitmapImage _keyInvalid32;
      private static readonly BitmapImage _library32;
      private static readonly BitmapImage _libraryUpdate32;
      private static readonly BitmapImage _license32;
      private static readonly BitmapImage _nestedPackage32;
      private static readonly BitmapImage _nestedPackageNew32;
      private static readonly BitmapImage _ok32;
      private static readonly BitmapImage _options32;
      private static readonly BitmapImage _package32;
      private static readonly BitmapImage _packageNew32;
      private static readonly BitmapImage _packageUpdate32;
      private static readonly BitmapImage _paste32;
      private static readonly BitmapImage _zalvoToDatabase32;
      private static readonly BitmapImage _zalvoToInventoryADCollection32;
      private static readonly BitmapImage _zalvoToInventoryADCollectionRoot32;
      private static readonly BitmapImage _zalvoToInventoryComputer32;
      private static readonly BitmapImage _zalvoToInventoryDynamicCollection32;
      private static readonly BitmapImage _zalvoToInventoryDynamicCollectionFolder32;
      private static readonly BitmapImage _zalvoToInventoryStaticCollection32;
      private static readonly BitmapImage _zalvoToInventoryStaticCollectionFolder32;
      private static readonly BitmapImage _preferences32;
      private static readonly BitmapImage _print32;
      private static readonly BitmapImage _printPreview32;
      private static readonly BitmapImage _proWarning32;
      private static readonly BitmapImage _rebootStep32;
      private static readonly BitmapImage _rebootStepNew32;
      private static readonly BitmapImage _refresh32;
      private static readonly BitmapImage _retryFailed32;
      private static readonly BitmapImage _running32;
      private static readonly BitmapImage _save32;
      private static readonly BitmapImage _schedule32;
      private static readonly BitmapImage _scheduleAdd32;
      private static readonly BitmapImage _scheduleDisabled32;
      private static readonly BitmapImage _server32;
      private static readonly BitmapImage _sleepStep32;
      private static readonly BitmapImage _sleepStepNew32;
      private static readonly BitmapImage _step32;
      private static readonly BitmapImage _stepNew32;
      private static readonly BitmapImage _stop32;
      private static readonly BitmapImage _subscriptionWarning32;
      private static readonly BitmapImage _targetList32;
      private static readonly BitmapImage _targetListNew32;
      private static readonly BitmapImage _vendor32;
      private static readonly BitmapImage _vendors32;
      private static readonly BitmapImage _warning32;


      /// <summary>
      /// The runtime runs this once, before the first access to any member of ConsoleIcons, on
      /// whichever thread makes that access. Every image is loaded here eagerly, so reading a
      /// single property pays for decoding all of them. The assignments do not depend on one
      /// another, so their order can change, and a failed load affects only its own field. Because
      /// GetIcon and GetPng catch their exceptions, a missing or broken file does not make this
      /// constructor throw. Otherwise that would surface as a TypeInitializationException and leave
      /// the class unusable for the rest of the AppDomain.
      /// </summary>
      static ConsoleIcons()
      {
         // AALogo.ico has no matching file under Images/32, so the AALogo property is its only
         // form.
         _aALogo = GetIcon("AALogo.ico");
         _activeDirectory = GetIcon("ActiveDirectory.ico");
         _categories = GetIcon("Categories.ico");
         _category = GetIcon("Category.ico");
         _commandStep = GetIcon("CommandStep.ico");
         _commandStepAdd = GetIcon("CommandStepAdd.ico");
         _computer = GetIcon("Computer.ico");
         _copy = GetIcon("Copy.ico");
         _cut = GetIcon("Cut.ico");
         _database = GetIcon("Database.ico");
         _delete = GetIcon("Delete.ico");
         _deployment = GetIcon("Deployment.ico");
         _deploymentAdd = GetIcon("DeploymentAdd.ico");
         _deploymentFail = GetIcon("DeploymentFail.ico");
         _deploymentStart = GetIcon("DeploymentStart.ico");
         _deploymentSuccess = GetIcon("DeploymentSuccess.ico");
         // DeploymentToJob.ico is the only deployment image without a matching file under
         // Images/32.
         _deploymentToJob = GetIcon("DeploymentToJob.ico");
         _deploymentWarning = GetIcon("DeploymentWarning.ico");
         _download = GetIcon("Download.ico");
         _edit = GetIcon("Edit.ico");
         _error = GetIcon("Error.ico");
         _export = GetIcon("Export.ico");
         _file = GetIcon("File.ico");
         _folder = GetIcon("Folder.ico");
         _folderNew = GetIcon("FolderNew.ico");
         _help = GetIcon("Help.ico");
         _import = GetIcon("Import.ico");
         _installStep = GetIcon("InstallStep.ico");
         _installStepAdd = GetIcon("InstallStepAdd.ico");
         _key = GetIcon("Key.ico");
         _keyInvalid = GetIcon("KeyInvalid.ico");
         _library = GetIcon("Library.ico");
         _license = GetIcon("License.ico");
         // Mailbox and MainIcon are loaded only from .ico files, and neither has an entry under
         // Images/32.
         _mailbox = GetIcon("Mailbox.ico");
         _mainIcon = GetIcon("MainIcon.ico");
         _nestedPackage = GetIcon("NestedPackage.ico");
         _nestedPackageNew = GetIcon("NestedPackageNew.ico");
         _ok = GetIcon("Ok.ico");
         _options = GetIcon("Options.ico");
         _package = GetIcon("Package.ico");
         _packageNew = GetIcon("PackageNew.ico");
         _paste = GetIcon("Paste.ico");
         // The resource names keep the upper-case ZALVOTO prefix, and the public property names
         // match them; only the private fields are spelled zalvoTo.
         _zalvoToDatabase = GetIcon("ZALVOTODatabase.ico");
         // ZALVOTOInventory.ico is the one inventory image with no Images/32 twin. The 32 set
         // begins with the AD collection image.
         _zalvoToInventory = GetIcon("ZALVOTOInventory.ico");
         _zalvoToInventoryADCollection = GetIcon("ZALVOTOInventoryADCollection.ico");
         _zalvoToInventoryADCollectionRoot = GetIcon("ZALVOTOInventoryADCollectionRoot.ico");
         _zalvoToInventoryComputer = GetIcon("ZALVOTOInventoryComputer.ico");
         _zalvoToInventoryDynamicCollection = GetIcon("ZALVOTOInventoryDynamicCollection.ico");
         _zalvoToInventoryDynamicCollectionFolder = GetIcon("ZALVOTOInventoryDynamicCollectionFolder.ico");
         _zalvoToInventoryStaticCollection = GetIcon("ZALVOTOInventoryStaticCollection.ico");
         _zalvoToInventoryStaticCollectionFolder = GetIcon("ZALVOTOInventoryStaticCollectionFolder.ico");
         _preferences = GetIcon("Preferences.ico");
         _print = GetIcon("Print.ico");
         _printPreview = GetIcon("PrintPreview.ico");
         _proWarning = GetIcon("ProWarning.ico");
         _rebootStep = GetIcon("RebootStep.ico");
         _rebootStepNew = GetIcon("RebootStepNew.ico");
         _refresh = GetIcon("Refresh.ico");
         _retryFailed = GetIcon("RetryFailed.ico");
         _running = GetIcon("Running.ico");
         _save = GetIcon("Save.ico");
         _schedule = GetIcon("Schedule.ico");
         _scheduleAdd = GetIcon("ScheduleAdd.ico");
         _scheduleDisabled = GetIcon("ScheduleDisabled.ico");
         _server = GetIcon("Server.ico");
         _sleepStep = GetIcon("SleepStep.ico");
         _sleepStepNew = GetIcon("SleepStepNew.ico");
         _spiceworks = GetIcon("Spiceworks.ico");
         // The loader has to match the file type. These .png files go through GetPng, while the
         // .ico files go through GetIcon, which parses the stream with the System.Drawing Icon
         // class.
         _splash3 = GetPng("Splash3.png");
         _splashBackground = GetPng("SplashBackground.png");
         _step = GetIcon("Step.ico");
         _stepNew = GetIcon("StepNew.ico");
         _stop = GetIcon("Stop.ico");
         _subscriptionWarning = GetIcon("SubscriptionWarning.ico");
         _targetList = GetIcon("TargetList.ico");
         _targetListNew = GetIcon("TargetListNew.ico");
         _vendor = GetIcon("Vendor.ico");
         _vendors = GetIcon("Vendors.ico");
         _warning = GetIcon("Warning.ico");
         // The Welcome images are .png files at the top level of Images and are loaded the same
         // way as the splash images.
         _welcomeAA = GetPng("WelcomeAA.png");
         _welcomeDocumentation = GetPng("WelcomeDocumentation.png");
         _welcomeForum = GetPng("WelcomeForum.png");
         _welcomeHeader = GetPng("WelcomeHeader.png");
         _welcomeLibrary = GetPng("WelcomeLibrary.png");
         _welcomeLogo = GetPng("WelcomeLogo.png");
         _welcomePackage = GetPng("WelcomePackage.png");
         _welcomePro = GetPng("WelcomePro.png");
         _welcomeSpiceworks = GetPng("WelcomeSpiceworks.png");
         _welcomeTwitter = GetPng("WelcomeTwitter.png");
         _welcomeVideo = GetPng("WelcomeVideo.png");
         // A name with a folder prefix such as "16/" is passed unchanged to GetUri, which places
         // it after Images/, so this entry reads Images/16/close.png.
         _close16 = GetPng("16/close.png");
         _inventoryIcon16 = GetPng("16/InventoryIcon.png");
         _inventoryLogo16 = GetPng("16/InventoryLogo.png");
         _maximize16 = GetPng("16/maximize.png");
         _minimize16 = GetPng("16/minimize.png");
         _restore16 = GetPng("16/restore.png");
         // From here to the end, every entry reads Images/32/<name>.png. Each is a different file
         // from the .ico of the same name above, so editing one image does not update the other.
         _activeDirectory32 = GetPng("32/ActiveDirectory.png");
         _categories32 = GetPng("32/Categories.png");
         _category32 = GetPng("32/Category.png");
         _commandStep32 = GetPng("32/CommandStep.png");
         _commandStepAdd32 = GetPng("32/CommandStepAdd.png");
         _computer32 = GetPng("32/Computer.png");
         _copy32 = GetPng("32/Copy.png");
         _cut32 = GetPng("32/Cut.png");
         _database32 = GetPng("32/Database.png");
         _delete32 = GetPng("32/Delete.png");
         _deployment32 = GetPng("32/Deployment.png");
         _deploymentAdd32 = GetPng("32/DeploymentAdd.png");
         _deploymentFail32 = GetPng("32/DeploymentFail.png");
         _deploymentStart32 = GetPng("32/DeploymentStart.png");
         _deploymentSuccess32 = GetPng("32/DeploymentSuccess.png");
         _deploymentWarning32 = GetPng("32/DeploymentWarning.png");
         _download32 = GetPng("32/Download.png");
         _edit32 = GetPng("32/Edit.png");
         _error32 = GetPng("32/Error.png");
         _export32 = GetPng("32/Export.png");
         _file32 = GetPng("32/File.png");
         _folder32 = GetPng("32/Folder.png");
         _folderNew32 = GetPng("32/FolderNew.png");
         _help32 = GetPng("32/Help.png");
         _import32 = GetPng("32/Import.png");
         _installStep32 = GetPng("32/InstallStep.png");
         _installStepAdd32 = GetPng("32/InstallStepAdd.png");
         _key32 = GetPng("32/Key.png");
         _keyInvalid32 = GetPng("32/KeyInvalid.png");
         _library32 = GetPng("32/Library.png");
         // LibraryUpdate32, and PackageUpdate32 further down, exist only in the 32 set. There is
         // no unsuffixed LibraryUpdate or PackageUpdate.
         _libraryUpdate32 = GetPng("32/LibraryUpdate.png");
         _license32 = GetPng("32/License.png");
         _nestedPackage32 = GetPng("32/NestedPackage.png");
         _nestedPackageNew32 = GetPng("32/NestedPackageNew.png");
         _ok32 = GetPng("32/Ok.png");
         _options32 = GetPng("32/Options.png");
         _package32 = GetPng("32/Package.png");
         _packageNew32 = GetPng("32/PackageNew.png");
         _packageUpdate32 = GetPng("32/PackageUpdate.png");
         _paste32 = GetPng("32/Paste.png");
         _zalvoToDatabase32 = GetPng("32/ZALVOTODatabase.png");
         _zalvoToInventoryADCollection32 = GetPng("32/ZALVOTOInventoryADCollection.png");
         _zalvoToInventoryADCollectionRoot32 = GetPng("32/ZALVOTOInventoryADCollectionRoot.png");
         _zalvoToInventoryComputer32 = GetPng("32/ZALVOTOInventoryComputer.png");
         _zalvoToInventoryDynamicCollection32 = GetPng("32/ZALVOTOInventoryDynamicCollection.png");
         _zalvoToInventoryDynamicCollectionFolder32 = GetPng("32/ZALVOTOInventoryDynamicCollectionFolder.png");
         _zalvoToInventoryStaticCollection32 = GetPng("32/ZALVOTOInventoryStaticCollection.png");
         _zalvoToInventoryStaticCollectionFolder32 = GetPng("32/ZALVOTOInventoryStaticCollectionFolder.png");
         _preferences32 = GetPng("32/Preferences.png");
         _print32 = GetPng("32/Print.png");
         _printPreview32 = GetPng("32/PrintPreview.png");
         _proWarning32 = GetPng("32/ProWarning.png");
         _rebootStep32 = GetPng("32/RebootStep.png");
         _rebootStepNew32 = GetPng("32/RebootStepNew.png");
         _refresh32 = GetPng("32/Refresh.png");
         _retryFailed32 = GetPng("32/RetryFailed.png");
         _running32 = GetPng("32/Running.png");
         _save32 = GetPng("32/Save.png");
         _schedule32 = GetPng("32/Schedule.png");
         _scheduleAdd32 = GetPng("32/ScheduleAdd.png");
         _scheduleDisabled32 = GetPng("32/ScheduleDisabled.png");
         _server32 = GetPng("32/Server.png");
         _sleepStep32 = GetPng("32/SleepStep.png");
         _sleepStepNew32 = GetPng("32/SleepStepNew.png");
         _step32 = GetPng("32/Step.png");
         _stepNew32 = GetPng("32/StepNew.png");
         _stop32 = GetPng("32/Stop.png");
         _subscriptionWarning32 = GetPng("32/SubscriptionWarning.png");
         _targetList32 = GetPng("32/TargetList.png");
         _targetListNew32 = GetPng("32/TargetListNew.png");
         _vendor32 = GetPng("32/Vendor.png");
         _vendors32 = GetPng("32/Vendors.png");
         // This is the last assignment. A readonly field added above without a matching line in
         // this constructor would stay null, because nothing outside the constructor can assign
         // it.
         _warning32 = GetPng("32/Warning.png");
      }

      [NotNull]
      public static BitmapImage AALogo
      {
         // Returns the instance cached by the static constructor. No loading or copying happens in
         // the getter, so every caller receives the same object, and a change made to it through
         // one caller is seen by all the others.
         get { return _aALogo; }
      }



      [NotNull]
      public static BitmapImage ActiveDirectory
      {
         // Paired with ActiveDirectory32, which returns a separately loaded .png rather than a
         // resized copy of this image.
         get { return _activeDirectory; }
      }



      [NotNull]
      public static BitmapImage Categories
      {
         get { return _categories; }
      }



      [NotNull]
      public static BitmapImage Category
      {
         get { return _category; }
      }



      [NotNull]
      public static BitmapImage CommandStep
      {
         // The value comes from CommandStep.ico, read by GetIcon and converted with ToBitmapImage
         // during type initialization.
         get { return _commandStep; }
      }


      [NotNull]
      public static BitmapImage CommandStepAdd
      {
         get { return _commandStepAdd; }
      }



      [NotNull]
      public static BitmapImage Computer
      {
         get { return _computer; }
      }



      [NotNull]
      public static BitmapImage Copy
      {
         get { return _copy; }
      }



      [NotNull]
      public static BitmapImage Cut
      {
         get { return _cut; }
      }



      [NotNull]
      public static BitmapImage Database
      {
         get { return _database; }
      }



      [NotNull]
      public static BitmapImage Delete
      {
         get { return _delete; }
      }



      [NotNull]
      public static BitmapImage Deployment
      {
         get { return _deployment; }
      }



      [NotNull]
      public static BitmapImage DeploymentAdd
      {
         get { return _deploymentAdd; }
      }



      [NotNull]
      public static BitmapImage DeploymentFail
      {
         get { return _deploymentFail; }
      }



      [NotNull]
      public static BitmapImage DeploymentStart
      {
         get { return _deploymentStart; }
      }



      [NotNull]
      public static BitmapImage DeploymentSuccess
      {
         get { return _deploymentSuccess; }
      }



      [NotNull]
      public static BitmapImage DeploymentToJob
      {
         // There is no DeploymentToJob32, so this .ico-based image is the only form of it the
         // class offers.
         get { return _deploymentToJob; }
      }



      [NotNull]
      public static BitmapImage DeploymentWarning
      {
         get { return _deploymentWarning; }
      }



      [NotNull]
      public static BitmapImage Download
      {
         get { return _download; }
      }



      [NotNull]
      public static BitmapImage Edit
      {
         get { return _edit; }
      }



      [NotNull]
      public static BitmapImage Error
      {
         get { return _error; }
      }



      [NotNull]
      public static BitmapImage Export
      {
         get { return _export; }
      }



      [NotNull]
      public static BitmapImage File
      {
         get { return _file; }
      }



      [NotNull]
      public static BitmapImage Folder
      {
         get { return _folder; }
      }



      [NotNull]
      public static BitmapImage FolderNew
      {
         get { return _folderNew; }
      }



      [NotNull]
      public static BitmapImage Help
      {
         get { return _help; }
      }



      [NotNull]
      public static BitmapImage Import
      {
         get { return _import; }
      }



      [NotNull]
      public static BitmapImage InstallStep
      {
         get { return _installStep; }
      }



      [NotNull]
      public static BitmapImage InstallStepAdd
      {
         get { return _installStepAdd; }
      }



      [NotNull]
      public static BitmapImage Key
      {
         get { return _key; }
      }



      [NotNull]
      public static BitmapImage KeyInvalid
      {
         get { return _keyInvalid; }
      }



      [NotNull]
      public static BitmapImage Library
      {
         get { return _library; }
      }



      [NotNull]
      public static BitmapImage License
      {
         get { return _license; }
      }



      [NotNull]
      public static BitmapImage Mailbox
      {
         // Mailbox has no 32 counterpart; this property is its only form.
         get { return _mailbox; }
      }



      [NotNull]
      public static BitmapImage MainIcon
      {
         // Backed by MainIcon.ico, which has no entry under Images/32.
         get { return _mainIcon; }
      }



      [NotNull]
      public static BitmapImage NestedPackage
      {
         get { return _nestedPackage; }
      }



      [NotNull]
      public static BitmapImage NestedPackageNew
      {
         get { return _nestedPackageNew; }
      }



      [NotNull]
      public static BitmapImage Ok
      {
         get { return _ok; }
      }



      [NotNull]
      public static BitmapImage Options
      {
         get { return _options; }
      }



      [NotNull]
      public static BitmapImage Package
      {
         get { return _package; }
      }



      [NotNull]
      public static BitmapImage PackageNew
      {
         get { return _packageNew; }
      }



      [NotNull]
      public static BitmapImage Paste
      {
         get { return _paste; }
      }



      [NotNull]
      public static BitmapImage ZALVOTODatabase
      {
         get { return _zalvoToDatabase; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventory
      {
         // Unlike the other inventory images, this one has no 32 variant.
         get { return _zalvoToInventory; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryADCollection
      {
         get { return _zalvoToInventoryADCollection; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryADCollectionRoot
      {
         get { return _zalvoToInventoryADCollectionRoot; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryComputer
      {
         get { return _zalvoToInventoryComputer; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryDynamicCollection
      {
         get { return _zalvoToInventoryDynamicCollection; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryDynamicCollectionFolder
      {
         get { return _zalvoToInventoryDynamicCollectionFolder; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryStaticCollection
      {
         get { return _zalvoToInventoryStaticCollection; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryStaticCollectionFolder
      {
         get { return _zalvoToInventoryStaticCollectionFolder; }
      }



      [NotNull]
      public static BitmapImage Preferences
      {
         get { return _preferences; }
      }



      [NotNull]
      public static BitmapImage Print
      {
         get { return _print; }
      }



      [NotNull]
      public static BitmapImage PrintPreview
      {
         get { return _printPreview; }
      }



      [NotNull]
      public static BitmapImage ProWarning
      {
         get { return _proWarning; }
      }



      [NotNull]
      public static BitmapImage RebootStep
      {
         get { return _rebootStep; }
      }



      [NotNull]
      public static BitmapImage RebootStepNew
      {
         get { return _rebootStepNew; }
      }



      [NotNull]
      public static BitmapImage Refresh
      {
         get { return _refresh; }
      }



      [NotNull]
      public static BitmapImage RetryFailed
      {
         get { return _retryFailed; }
      }



      [NotNull]
      public static BitmapImage Running
      {
         get { return _running; }
      }



      [NotNull]
      public static BitmapImage Save
      {
         get { return _save; }
      }



      [NotNull]
      public static BitmapImage Schedule
      {
         get { return _schedule; }
      }



      [NotNull]
      public static BitmapImage ScheduleAdd
      {
         get { return _scheduleAdd; }
      }



      [NotNull]
      public static BitmapImage ScheduleDisabled
      {
         get { return _scheduleDisabled; }
      }



      [NotNull]
      public static BitmapImage Server
      {
         get { return _server; }
      }



      [NotNull]
      public static BitmapImage SleepStep
      {
         get { return _sleepStep; }
      }



      [NotNull]
      public static BitmapImage SleepStepNew
      {
         get { return _sleepStepNew; }
      }



      [NotNull]
      public static BitmapImage Spiceworks
      {
         get { return _spiceworks; }
      }



      [NotNull]
      public static BitmapImage Splash3
      {
         // Backed by a .png read with GetPng, unlike most neighbouring properties, which are
         // backed by .ico files.
         get { return _splash3; }
      }



      [NotNull]
      public static BitmapImage SplashBackground
      {
         // Also .png-based. It shares only the static constructor's single load with the other
         // properties and has no size variant.
         get { return _splashBackground; }
      }



      [NotNull]
      public static BitmapImage Step
      {
         get { return _step; }
      }



      [NotNull]
      public static BitmapImage StepNew
      {
         get { return _stepNew; }
      }



      [NotNull]
      public static BitmapImage Stop
      {
         get { return _stop; }
      }



      [NotNull]
      public static BitmapImage SubscriptionWarning
      {
         get { return _subscriptionWarning; }
      }



      [NotNull]
      public static BitmapImage TargetList
      {
         get { return _targetList; }
      }



      [NotNull]
      public static BitmapImage TargetListNew
      {
         get { return _targetListNew; }
      }



      [NotNull]
      public static BitmapImage Vendor
      {
         get { return _vendor; }
      }



      [NotNull]
      public static BitmapImage Vendors
      {
         get { return _vendors; }
      }



      [NotNull]
      public static BitmapImage Warning
      {
         get { return _warning; }
      }

      [NotNull]
      public static BitmapImage WelcomeAA
      {
         // First of the Welcome getters. Each is backed by a .png directly under Images, and none
         // has a 16 or 32 counterpart.
         get { return _welcomeAA; }
      }



      [NotNull]
      public static BitmapImage WelcomeDocumentation
      {
         get { return _welcomeDocumentation; }
      }



      [NotNull]
      public static BitmapImage WelcomeForum
      {
         get { return _welcomeForum; }
      }



      [NotNull]
      public static BitmapImage WelcomeHeader
      {
         get { return _welcomeHeader; }
      }



      [NotNull]
      public static BitmapImage WelcomeLibrary
      {
         get { return _welcomeLibrary; }
      }



      [NotNull]
      public static BitmapImage WelcomeLogo
      {
         get { return _welcomeLogo; }
      }



      [NotNull]
      public static BitmapImage WelcomePackage
      {
         get { return _welcomePackage; }
      }



      [NotNull]
      public static BitmapImage WelcomePro
      {
         get { return _welcomePro; }
      }



      [NotNull]
      public static BitmapImage WelcomeSpiceworks
      {
         get { return _welcomeSpiceworks; }
      }



      [NotNull]
      public static BitmapImage WelcomeTwitter
      {
         get { return _welcomeTwitter; }
      }



      [NotNull]
      public static BitmapImage WelcomeVideo
      {
         get { return _welcomeVideo; }
      }



      [NotNull]
      public static BitmapImage close16
      {
         // Backed by Images/16/close.png. Like maximize16, minimize16 and restore16, its name is
         // lowercase to match the file.
         get { return _close16; }
      }



      [NotNull]
      public static BitmapImage InventoryIcon16
      {
         // InventoryIcon16 and InventoryLogo16 use mixed case, matching their file names, unlike
         // the other members of the 16 set.
         get { return _inventoryIcon16; }
      }



      [NotNull]
      public static BitmapImage InventoryLogo16
      {
         get { return _inventoryLogo16; }
      }



      [NotNull]
      public static BitmapImage maximize16
      {
         get { return _maximize16; }
      }



      [NotNull]
      public static BitmapImage minimize16
      {
         get { return _minimize16; }
      }



      [NotNull]
      public static BitmapImage restore16
      {
         get { return _restore16; }
      }



      [NotNull]
      public static BitmapImage ActiveDirectory32
      {
         // First of the 32 getters. Each returns its own .png-based object, not the unsuffixed
         // image at another size.
         get { return _activeDirectory32; }
      }



      [NotNull]
      public static BitmapImage Categories32
      {
         get { return _categories32; }
      }



      [NotNull]
      public static BitmapImage Category32
      {
         get { return _category32; }
      }



      [NotNull]
      public static BitmapImage CommandStep32
      {
         get { return _commandStep32; }
      }


      [NotNull]
      public static BitmapImage CommandStepAdd32
      {
         get { return _commandStepAdd32; }
      }



      [NotNull]
      public static BitmapImage Computer32
      {
         get { return _computer32; }
      }



      [NotNull]
      public static BitmapImage Copy32
      {
         get { return _copy32; }
      }



      [NotNull]
      public static BitmapImage Cut32
      {
         get { return _cut32; }
      }



      [NotNull]
      public static BitmapImage Database32
      {
         get { return _database32; }
      }



      [NotNull]
      public static BitmapImage Delete32
      {
         get { return _delete32; }
      }



      [NotNull]
      public static BitmapImage Deployment32
      {
         get { return _deployment32; }
      }



      [NotNull]
      public static BitmapImage DeploymentAdd32
      {
         get { return _deploymentAdd32; }
      }



      [NotNull]
      public static BitmapImage DeploymentFail32
      {
         get { return _deploymentFail32; }
      }



      [NotNull]
      public static BitmapImage DeploymentStart32
      {
         get { return _deploymentStart32; }
      }



      [NotNull]
      public static BitmapImage DeploymentSuccess32
      {
         get { return _deploymentSuccess32; }
      }



      [NotNull]
      public static BitmapImage DeploymentWarning32
      {
         get { return _deploymentWarning32; }
      }



      [NotNull]
      public static BitmapImage Download32
      {
         get { return _download32; }
      }



      [NotNull]
      public static BitmapImage Edit32
      {
         get { return _edit32; }
      }



      [NotNull]
      public static BitmapImage Error32
      {
         get { return _error32; }
      }



      [NotNull]
      public static BitmapImage Export32
      {
         get { return _export32; }
      }



      [NotNull]
      public static BitmapImage File32
      {
         get { return _file32; }
      }



      [NotNull]
      public static BitmapImage Folder32
      {
         get { return _folder32; }
      }



      [NotNull]
      public static BitmapImage FolderNew32
      {
         get { return _folderNew32; }
      }



      [NotNull]
      public static BitmapImage Help32
      {
         get { return _help32; }
      }



      [NotNull]
      public static BitmapImage Import32
      {
         get { return _import32; }
      }



      [NotNull]
      public static BitmapImage InstallStep32
      {
         get { return _installStep32; }
      }



      [NotNull]
      public static BitmapImage InstallStepAdd32
      {
         get { return _installStepAdd32; }
      }



      [NotNull]
      public static BitmapImage Key32
      {
         get { return _key32; }
      }



      [NotNull]
      public static BitmapImage KeyInvalid32
      {
         get { return _keyInvalid32; }
      }



      [NotNull]
      public static BitmapImage Library32
      {
         get { return _library32; }
      }



      [NotNull]
      public static BitmapImage LibraryUpdate32
      {
         // LibraryUpdate32 has no unsuffixed Library counterpart of the same kind.
         get { return _libraryUpdate32; }
      }



      [NotNull]
      public static BitmapImage License32
      {
         get { return _license32; }
      }



      [NotNull]
      public static BitmapImage NestedPackage32
      {
         get { return _nestedPackage32; }
      }



      [NotNull]
      public static BitmapImage NestedPackageNew32
      {
         get { return _nestedPackageNew32; }
      }



      [NotNull]
      public static BitmapImage Ok32
      {
         get { return _ok32; }
      }



      [NotNull]
      public static BitmapImage Options32
      {
         get { return _options32; }
      }



      [NotNull]
      public static BitmapImage Package32
      {
         get { return _package32; }
      }



      [NotNull]
      public static BitmapImage PackageNew32
      {
         get { return _packageNew32; }
      }



      [NotNull]
      public static BitmapImage PackageUpdate32
      {
         // PackageUpdate32, like LibraryUpdate32, exists only in the 32 set.
         get { return _packageUpdate32; }
      }



      [NotNull]
      public static BitmapImage Paste32
      {
         get { return _paste32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTODatabase32
      {
         // The 32 set starts its ZALVOTO images here, with the database image, and has no plain
         // ZALVOTOInventory32.
         get { return _zalvoToDatabase32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryADCollection32
      {
         get { return _zalvoToInventoryADCollection32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryADCollectionRoot32
      {
         get { return _zalvoToInventoryADCollectionRoot32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryComputer32
      {
         get { return _zalvoToInventoryComputer32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryDynamicCollection32
      {
         get { return _zalvoToInventoryDynamicCollection32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryDynamicCollectionFolder32
      {
         get { return _zalvoToInventoryDynamicCollectionFolder32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryStaticCollection32
      {
         get { return _zalvoToInventoryStaticCollection32; }
      }



      [NotNull]
      public static BitmapImage ZALVOTOInventoryStaticCollectionFolder32
      {
         get { return _zalvoToInventoryStaticCollectionFolder32; }
      }



      [NotNull]
      public static BitmapImage Preferences32
      {
         get { return _preferences32; }
      }



      [NotNull]
      public static BitmapImage Print32
      {
         get { return _print32; }
      }



      [NotNull]
      public static BitmapImage PrintPreview32
      {
         get { return _printPreview32; }
      }



      [NotNull]
      public static BitmapImage ProWarning32
      {
         get { return _proWarning32; }
      }



      [NotNull]
      public static BitmapImage RebootStep32
      {
         get { return _rebootStep32; }
      }



      [NotNull]
      public static BitmapImage RebootStepNew32
      {
         get { return _rebootStepNew32; }
      }



      [NotNull]
      public static BitmapImage Refresh32
      {
         get { return _refresh32; }
      }



      [NotNull]
      public static BitmapImage RetryFailed32
      {
         get { return _retryFailed32; }
      }



      [NotNull]
      public static BitmapImage Running32
      {
         get { return _running32; }
      }



      [NotNull]
      public static BitmapImage Save32
      {
         get { return _save32; }
      }



      [NotNull]
      public static BitmapImage Schedule32
      {
         get { return _schedule32; }
      }



      [NotNull]
      public static BitmapImage ScheduleAdd32
      {
         get { return _scheduleAdd32; }
      }



      [NotNull]
      public static BitmapImage ScheduleDisabled32
      {
         get { return _scheduleDisabled32; }
      }



      [NotNull]
      public static BitmapImage Server32
      {
         get { return _server32; }
      }



      [NotNull]
      public static BitmapImage SleepStep32
      {
         get { return _sleepStep32; }
      }



      [NotNull]
      public static BitmapImage SleepStepNew32
      {
         get { return _sleepStepNew32; }
      }



      [NotNull]
      public static BitmapImage Step32
      {
         get { return _step32; }
      }



      [NotNull]
      public static BitmapImage StepNew32
      {
         get { return _stepNew32; }
      }



      [NotNull]
      public static BitmapImage Stop32
      {
         get { return _stop32; }
      }



      [NotNull]
      public static BitmapImage SubscriptionWarning32
      {
         get { return _subscriptionWarning32; }
      }



      [NotNull]
      public static BitmapImage TargetList32
      {
         get { return _targetList32; }
      }



      [NotNull]
      public static BitmapImage TargetListNew32
      {
         get { return _targetListNew32; }
      }



      [NotNull]
      public static BitmapImage Vendor32
      {
         get { return _vendor32; }
      }



      [NotNull]
      public static BitmapImage Vendors32
      {
         get { return _vendors32; }
      }



      [NotNull]
      public static BitmapImage Warning32
      {
         // Last of the 32 getters. Adding a new image takes a field, an assignment in the static
         // constructor and a getter like this one.
         get { return _warning32; }
      }



      private static BitmapImage GetPng(string name)
      {
         // The try block also covers GetUri, so a name that cannot form a URI ends in null rather
         // than an exception.
         try
         {
            // Hands the URI straight to WPF. Unlike GetIcon, this method does not open a resource
            // stream itself.
            return new BitmapImage(GetUri(name));
         }
         catch (Exception)
         {
            // Null is the only sign of failure; the exception and its message are discarded.
            return null;
         }
      }



      /// <summary>
      /// Reads an .ico resource through System.Drawing and converts it to a WPF BitmapImage with
      /// the ToBitmapImage extension. The stream comes from Application.GetResourceStream, which
      /// resolves the pack URI against the application's resources. The Icon and the stream are
      /// both disposed before the method returns, so the result is produced while both are still
      /// open. An exception at any step is caught and turned into null.
      /// </summary>
      private static BitmapImage GetIcon(string name)
      {
         try
         {
            // GetResourceStream receives the pack URI from GetUri. The returned StreamResourceInfo
            // carries the open Stream that the next lines read.
            System.Windows.Resources.StreamResourceInfo streamInfo = System.Windows.Application.GetResourceStream(GetUri(name));
            // Checks streamInfo before its Stream property is read on the next line.
            Assert.NotNull(streamInfo);
            // Nested using blocks dispose in reverse order: the Icon first, then the resource
            // stream, both after ToBitmapImage has returned.
            using (streamInfo.Stream)
            using (Icon icon = new Icon(streamInfo.Stream))
            {
               // The conversion runs inside both using blocks, the only point at which the Icon
               // and its stream are both still undisposed.
               return icon.ToBitmapImage();
            }
         }
         catch (Exception)
         {
            // As in GetPng, a missing resource, unreadable icon data or a failed conversion all
            // end in null.
            return null;
         }
      }



      private static Uri GetUri(string name)
      {
         string path = "pack://application:,,,/Images/{0}".FormatWith(name);
         // Because the string begins with the pack scheme, RelativeOrAbsolute gives an absolute
         // Uri, which both GetResourceStream and the BitmapImage constructor receive.
         return new Uri(path, UriKind.RelativeOrAbsolute);
      }
   }
}
