/*
 * Drives a one-window installer run from a folder holding the setup files. At startup it reads the
 * product version of the bundled update executable, scans the machine's uninstall registry entries
 * for installed products, prerequisites and the GPS driver, and checks which optional setup files
 * sit beside the program; UpdateView then enables buttons or shows and hides controls from those
 * fields. Each install button runs its setup program to completion and then repeats the scan and
 * the view update, while only the uninstall runs on a BackgroundWorker. Hausumringe data is copied
 * into a fixed folder through the shell copy API when file sizes or release dates show it is out
 * of date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using can3DInstall.Properties;
using Microsoft.Win32;

namespace can3DInstall;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
	/// <summary>
	/// Resolved next to the running assembly, like the driver checks in GetUninstallStrings.
	/// </summary>
	public DirectoryInfo HausumringePfad
	{
		get
		{
			return new DirectoryInfo(Path.Combine(GetExecutingDirectory(), "Setup Files\\Hausumringe"));
		}
	}
	/// <summary>
	/// Uninstall command lines collected by GetUninstallStrings; while it holds entries, UpdateView
	/// offers nothing but uninstall.
	/// </summary>
	private List<string> uninstallStrings;

	private bool vorraussetzungenInstalliert;

	/// <summary>
	/// Parsed from the prerequisites' DisplayVersion; anything below 2.00.0000 makes UpdateView
	/// offer the prerequisites install again.
	/// </summary>
	private Version _vorraussetzungenVersion;

	private bool gpsInstalliert;

	private bool gpsVorhanden;

	private bool displayLinkTreiberVorhanden;

	private bool hausumringeVorhanden;

	/// <summary>
	/// DisplayVersion of the last matching product entry read from the registry; null when none
	/// matched or parsing failed.
	/// </summary>
	private Version _can3DInstalledVersion;

	/// <summary>
	/// ProductVersion of Setup Files\can3DUpdate.exe; stays null if the file is missing or its
	/// version does not parse.
	/// </summary>
	private Version _can3DStickVersion;

	/// <summary>
	/// Release recognised in the stick's Hausumringe folder, set as a side effect of
	/// CheckAktuelleHausumringeInstalliert.
	/// </summary>
	private HUVersion _usbVersionHausumringe;

	private BackgroundWorker _bwDeinstallieren;

	private BackgroundWorker _bwVoraussetzungen;

	private BackgroundWorker _bwcan3D;

	/// <summary>
	/// Values for the shell copy call: FO_COPY selects copying, and the two flags are bit values
	/// combined with OR.
	/// </summary>
	private const int FO_COPY = 2;
	private const int FOF_ALLOWUNDO = 64;
	private const int FOF_NOCONFIRMATION = 16;

	[DllImport("shell32.dll", CharSet = CharSet.Auto)]
	private static extern int SHFileOperation(ref ShFileOP fileOp);

	public MainWindow()
	{
		InitializeComponent();
		tbVersionStick.Text = "";
		tbVersionÄltereVersion.Text = "";
		tbVersionHausumringe.Text = "";
		// The stick version must be read before the registry scan, because the "can3D 201" branch
		// compares installed versions against it.
		Getcan3D2102UpdateVersion();
		GetUninstallStrings();
		UpdateViewCheckAccess();
		pbDeinstallieren.Visibility = Visibility.Hidden;
	}

	private void UpdateViewCheckAccess()
	{
		// WPF controls may be changed only on their dispatcher thread, so calls from other threads
		// are queued there instead of run directly.
		if (Application.Current.Dispatcher.CheckAccess())
		{
			UpdateView();
		}
		else
		{
			Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
			{
				UpdateView();
			}));
		}
	}

	private void UpdateView()
	{
		// Leftover products block both installs; uninstall is offered unless the installed version
		// is already at least the stick version.
		if (uninstallStrings != null && uninstallStrings.Count > 0)
		{
			if (_can3DStickVersion != null && _can3DInstalledVersion >= _can3DStickVersion)
			{
				btnDeinstallieren.IsEnabled = false;
				btnInstallierenVorraussetzung.IsEnabled = false;
				btnInstallierenCan3D.IsEnabled = false;
			}
			else
			{
				btnDeinstallieren.IsEnabled = true;
				btnInstallierenVorraussetzung.IsEnabled = false;
				btnInstallierenCan3D.IsEnabled = false;
			}
		}
		else
		{
			btnDeinstallieren.IsEnabled = false;
			// Example: prerequisites at 1.5 give 1.5 < 2.00.0000, so their install is offered and
			// the can3D install stays off until the prerequisites are updated.
			if (!vorraussetzungenInstalliert || (_vorraussetzungenVersion != null && _vorraussetzungenVersion < new Version("2.00.0000")))
			{
				btnInstallierenVorraussetzung.IsEnabled = true;
				btnInstallierenCan3D.IsEnabled = false;
			}
			else
			{
				btnInstallierenVorraussetzung.IsEnabled = false;
				// Example: stick 2.1 and installed 2.0 enable the install; equal versions disable
				// it.
				if (_can3DInstalledVersion == null || _can3DStickVersion > _can3DInstalledVersion)
				{
					btnInstallierenCan3D.IsEnabled = true;
				}
				else
				{
					btnInstallierenCan3D.IsEnabled = false;
				}
			}
		}
		if (hausumringeVorhanden)
		{
			gridHausumringeInstallieren.Visibility = Visibility.Visible;
			// This call also fills _usbVersionHausumringe, which the version text further down
			// shows; without a Hausumringe folder that field keeps its previous value.
			if (CheckAktuelleHausumringeInstalliert())
			{
				gridHausumringeInstallieren.IsEnabled = false;
			}
			else
			{
				gridHausumringeInstallieren.IsEnabled = true;
			}
		}
		else
		{
			gridHausumringeInstallieren.Visibility = Visibility.Hidden;
		}
		if (!gpsInstalliert && gpsVorhanden)
		{
			btnInstallGPS.Visibility = Visibility.Visible;
		}
		else
		{
			btnInstallGPS.Visibility = Visibility.Hidden;
		}
		if (displayLinkTreiberVorhanden)
		{
			btnInstallDisplayLink.Visibility = Visibility.Visible;
		}
		else
		{
			btnInstallDisplayLink.Visibility = Visibility.Hidden;
		}
		if (_can3DStickVersion != null)
		{
			tbVersionStick.Text = _can3DStickVersion.ToString();
		}
		else
		{
			tbVersionStick.Text = "";
		}
		// The older installed version is shown only while uninstall is offered.
		if (btnDeinstallieren.IsEnabled && _can3DInstalledVersion != null)
		{
			tbVersionÄltereVersion.Text = _can3DInstalledVersion.ToString();
		}
		else
		{
			tbVersionÄltereVersion.Text = "";
		}
		if (_usbVersionHausumringe != null)
		{
			tbVersionHausumringe.Text = _usbVersionHausumringe.Date.ToString("yyyy.MM.dd");
		}
		else
		{
			tbVersionHausumringe.Text = "";
		}
	}

	/// <summary>
	/// Rebuilds the uninstall list and the installed-version fields from HKLM, trying the 32-bit
	/// Wow6432Node view first. CreateSubKey opens the key and creates it if it is absent.
	/// </summary>
	private void GetUninstallStrings()
	{
		try
		{
			uninstallStrings = new List<string>();
			string keyPath = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
			string nativeKeyPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
			RegistryKey uninstallKey = Registry.LocalMachine.CreateSubKey(keyPath);
			string[] entryNames = uninstallKey.GetSubKeyNames();
			// An empty 32-bit view means the products are looked up under the native uninstall key
			// instead.
			if (entryNames.Count() == 0)
			{
				keyPath = nativeKeyPath;
				uninstallKey.Close();
				uninstallKey = Registry.LocalMachine.CreateSubKey(nativeKeyPath);
				entryNames = uninstallKey.GetSubKeyNames();
			}
			// Each child key is opened under the key its name was listed from.
			for (int i = 0; i < uninstallKey.SubKeyCount; i++)
			{
				string entryPath = keyPath + "\\" + entryNames[i];
				RegistryKey uninstallEntry = Registry.LocalMachine.OpenSubKey(entryPath);
				try
				{
					// Entries without values are skipped; the finally block still closes them.
					if (uninstallEntry.ValueCount <= 0)
					{
						continue;
					}
					string displayName = (string)uninstallEntry.GetValue("DisplayName");
					if (displayName == null)
					{
						uninstallEntry.Close();
						continue;
					}
					// These four exact names are handled the same way: the version is parsed and
					// the uninstall command queued. A version that fails to parse skips the entry
					// without queuing it.
					if (displayName == "can3D")
					{
						try
						{
							_can3DInstalledVersion = new Version((string)uninstallEntry.GetValue("DisplayVersion"));
							uninstallStrings.Add((string)uninstallEntry.GetValue("UninstallString"));
							continue;
						}
						catch
						{
							continue;
						}
					}
					if (displayName == "can2D")
					{
						try
						{
							_can3DInstalledVersion = new Version((string)uninstallEntry.GetValue("DisplayVersion"));
							uninstallStrings.Add((string)uninstallEntry.GetValue("UninstallString"));
							continue;
						}
						catch
						{
							continue;
						}
					}
					if (displayName == "can3D Profi3")
					{
						try
						{
							_can3DInstalledVersion = new Version((string)uninstallEntry.GetValue("DisplayVersion"));
							uninstallStrings.Add((string)uninstallEntry.GetValue("UninstallString"));
							continue;
						}
						catch
						{
							continue;
						}
					}
					if (displayName == "can3D Rack")
					{
						try
						{
							_can3DInstalledVersion = new Version((string)uninstallEntry.GetValue("DisplayVersion"));
							uninstallStrings.Add((string)uninstallEntry.GetValue("UninstallString"));
							continue;
						}
						catch
						{
							continue;
						}
					}
					if (displayName == "can3D Voraussetzungen")
					{
						// Counts as installed even when no DisplayVersion is present; the version
						// is then left null, and UpdateView treats that as up to date.
						vorraussetzungenInstalliert = true;
						string displayVersion = (string)uninstallEntry.GetValue("DisplayVersion");
						if (!string.IsNullOrEmpty(displayVersion))
						{
							_vorraussetzungenVersion = new Version(displayVersion);
						}
					}
					else
					{
						// Names starting with "can3D 201" are queued unless the stick version is
						// known and not newer. Example: stick 2017.2 and installed 2017.1 queue
						// it, while 2017.2 against 2017.2 does not.
						if (displayName.StartsWith("can3D 201"))
						{
							try
							{
								_can3DInstalledVersion = new Version((string)uninstallEntry.GetValue("DisplayVersion"));
								bool queueUninstall = true;
								if (_can3DStickVersion != null && _can3DInstalledVersion != null && _can3DStickVersion <= _can3DInstalledVersion)
								{
									queueUninstall = false;
								}
								if (queueUninstall)
								{
									uninstallStrings.Add((string)uninstallEntry.GetValue("UninstallString"));
								}
								continue;
							}
							catch
							{
								continue;
							}
						}
						if (displayName == "PL-2303 USB-to-Serial")
						{
							gpsInstalliert = true;
						}
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					uninstallEntry.Close();
				}
			}
			uninstallKey.Close();
		}
		catch (Exception)
		{
		}
		finally
		{
			// The file-presence checks run in finally, so they are set even when the registry scan
			// throws.
			if (HausumringePfad.Exists)
			{
				hausumringeVorhanden = true;
			}
			if (File.Exists(Path.Combine(GetExecutingDirectory(), "Setup Files\\PL2303_Prolific_DriverInstaller_v1417.exe")))
			{
				gpsVorhanden = true;
			}
			if (File.Exists(Path.Combine(GetExecutingDirectory(), "Setup Files\\DisplayLink_7.0M0.exe")))
			{
				displayLinkTreiberVorhanden = true;
			}
		}
	}

	/// <summary>
	/// Splits at '/' into program and first switch, turning an install switch into a removal
	/// switch. Example: "tool.exe /I{id}" gives FileName "tool.exe " and Arguments "/X{id}"; any
	/// text after a second '/' is not passed.
	/// </summary>
	private void Uninstall(string uninstallString)
	{
		using Process process = new Process();
		string[] parts = uninstallString.Split('/');
		process.StartInfo.FileName = parts[0];
		process.StartInfo.Arguments = ("/" + parts[1]).Replace("/I", "/X");
		process.StartInfo.UseShellExecute = false;
		process.Start();
		// Waiting here makes queued uninstalls run one after another.
		process.WaitForExit();
	}

	private void HideProgressbar(ProgressBar pb)
	{
		// Like the other dispatcher helpers below, this applies the change directly on the UI
		// thread and queues it there otherwise.
		if (pb.Dispatcher.CheckAccess())
		{
			pb.Visibility = Visibility.Hidden;
			pb.IsIndeterminate = false;
		}
		else
		{
			pb.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
			{
				pb.Visibility = Visibility.Hidden;
				pb.IsIndeterminate = false;
			}));
		}
	}

	private void ShowProgressbar(ProgressBar pb)
	{
		if (pb.Dispatcher.CheckAccess())
		{
			pb.Visibility = Visibility.Visible;
			pb.IsIndeterminate = true;
		}
		else
		{
			pb.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
			{
				pb.Visibility = Visibility.Visible;
				pb.IsIndeterminate = true;
			}));
		}
	}

	private void SetHitTestVisible(Button button, bool isHitTestVisible)
	{
		if (button.Dispatcher.CheckAccess())
		{
			button.IsHitTestVisible = isHitTestVisible;
		}
		else
		{
			button.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
			{
				button.IsHitTestVisible = isHitTestVisible;
			}));
		}
	}

	private void btnDeinstallieren_Click(object sender, RoutedEventArgs e)
	{
		// Hit testing is switched off instead of IsEnabled, so UpdateView's enabled state is left
		// alone while the worker runs.
		SetHitTestVisible(btnDeinstallieren, isHitTestVisible: false);
		ShowProgressbar(pbDeinstallieren);
		_bwDeinstallieren = new BackgroundWorker();
		_bwDeinstallieren.DoWork += bwDeinstallieren_DoWork;
		_bwDeinstallieren.RunWorkerCompleted += bwDeinstallieren_RunWorkerCompleted;
		_bwDeinstallieren.RunWorkerAsync();
	}

	/// <summary>
	/// A BackgroundWorker started from the UI thread raises this event back on that thread; an
	/// exception thrown in DoWork arrives here as e.Error.
	/// </summary>
	private void bwDeinstallieren_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		SetHitTestVisible(btnDeinstallieren, isHitTestVisible: true);
		HideProgressbar(pbDeinstallieren);
		if (e.Error != null)
		{
			MessageBox.Show(e.Error.Message);
		}
		UpdateViewCheckAccess();
		_bwDeinstallieren.Dispose();
		_bwDeinstallieren = null;
	}

	private void bwDeinstallieren_DoWork(object sender, DoWorkEventArgs e)
	{
		if (uninstallStrings != null && uninstallStrings.Count > 0)
		{
			foreach (string uninstallString in uninstallStrings)
			{
				Uninstall(uninstallString);
			}
		}
		// Clearing the list lets the following view refresh show no leftovers without a new
		// registry scan.
		uninstallStrings.Clear();
	}

	private string GetExecutingDirectory()
	{
		// Directory of the program's main module file, the base for every "Setup Files" path.
		return Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
	}

	private void Getcan3D2102UpdateVersion()
	{
		try
		{
			FileInfo fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(fileInfo.Directory.FullName, "Setup Files\\can3DUpdate.exe"));
			// Any failure, such as a missing file or a version text that does not parse, leaves
			// the stick version null.
			_can3DStickVersion = new Version(versionInfo.ProductVersion);
		}
		catch
		{
		}
	}

	private void btnInstallierenVorraussetzung_Click(object sender, RoutedEventArgs e)
	{
		startcan3dVoraussetzungenInstall();
	}

	private void startcan3dVoraussetzungenInstall()
	{
		SetHitTestVisible(btnInstallierenVorraussetzung, isHitTestVisible: false);
		string installerPath = Path.Combine(GetExecutingDirectory(), "Setup Files\\can3DVoraussetzungen.exe");
		using Process process = new Process
		{
			StartInfo = new ProcessStartInfo
			{
				FileName = "cmd"
			}
		};
		// cmd starts the installer with "start /b /wait" so that cmd exits only after it, then
		// pings localhost twice, which adds about a second. The outer WaitForExit blocks this
		// click handler until cmd has exited.
		process.StartInfo.Arguments = string.Format("/Q /C \"start /b /wait \"\" \"{0}\" /S /v/qb && ping -n 2 127.0.0.1 && exit\" && ping -n 2 127.0.0.1 && exit", installerPath);
		process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
		process.Start();
		process.WaitForExit();
		SetHitTestVisible(btnInstallierenVorraussetzung, isHitTestVisible: true);
		// A rescan is needed so the new prerequisites entry switches UpdateView to the can3D
		// install.
		GetUninstallStrings();
		UpdateViewCheckAccess();
	}

	private void btnInstallierenCan3D_Click(object sender, RoutedEventArgs e)
	{
		SetHitTestVisible(btnInstallierenCan3D, isHitTestVisible: false);
		using Process process = new Process();
		process.StartInfo.FileName = Path.Combine(GetExecutingDirectory(), "Setup Files\\can3DUpdate.exe");
		process.StartInfo.Arguments = "/Q /C /S /v/qb";
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
		process.Start();
		process.WaitForExit();
		SetHitTestVisible(btnInstallierenCan3D, isHitTestVisible: true);
		// Exit code 0 from the update executable is taken as success; any other code is reported
		// as an error.
		if (process.ExitCode == 0)
		{
			MessageBox.Show("can3D Installation erfolgreich!");
		}
		else
		{
			MessageBox.Show("Fehler beim Installieren von can3D!");
		}
		GetUninstallStrings();
		UpdateViewCheckAccess();
	}

	private void btnHausumringeInstallieren_Click(object sender, RoutedEventArgs e)
	{
		// A copy is needed when the target folder is new, a same-named file differs in length, the
		// target holds at most one file, or a stick file is missing there.
		bool copyNeeded = false;
		DirectoryInfo targetDirectory = new DirectoryInfo("C:\\Hausumringe");
		if (!targetDirectory.Exists)
		{
			targetDirectory.Create();
			copyNeeded = true;
		}
		try
		{
			FileInfo[] stickFiles = HausumringePfad.GetFiles();
			FileInfo[] targetFiles = targetDirectory.GetFiles();
			bool sizeDiffers = false;
			foreach (FileInfo stickFile in stickFiles)
			{
				// A length mismatch already forces a copy, so the remaining stick files are not
				// checked.
				if (sizeDiffers)
				{
					break;
				}
				foreach (FileInfo targetFile in targetFiles)
				{
					if (stickFile.Name == targetFile.Name)
					{
						if (stickFile.Length == targetFile.Length)
						{
							break;
						}
						copyNeeded = true;
						sizeDiffers = true;
						break;
					}
				}
				// A target with at most one file, or without a file of this name, is treated as
				// incomplete and always refilled.
				if (targetFiles.Count() <= 1 || !targetFiles.Any(f => f.Name == stickFile.Name))
				{
					copyNeeded = true;
					break;
				}
			}
			if (copyNeeded)
			{
				// Only files directly in the target folder are deleted before the fresh copy.
				foreach (FileInfo oldFile in targetDirectory.GetFiles())
				{
					oldFile.Delete();
				}
				// The stick folder itself is copied onto the root of the target drive, so a folder
				// named Hausumringe on the stick lands as C:\Hausumringe.
				CopyFileOrFolder(HausumringePfad.FullName, targetDirectory.Root.FullName, false);
			}
			else
			{
				MessageBox.Show("Hausumringe sind bereits auf dem aktuellen Stand!", "Hausumringe", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
		GetUninstallStrings();
		UpdateViewCheckAccess();
	}

	/// <summary>
	/// Returns true when the target holds a release at least as new as the stick's; the target
	/// folder is created if missing. Example: an unrecognised target with a recognised stick
	/// release counts as an update, while an unrecognised stick release never does.
	/// </summary>
	private bool CheckAktuelleHausumringeInstalliert()
	{
		bool updateAvailable = false;
		DirectoryInfo targetDirectory = new DirectoryInfo("C:\\Hausumringe");
		if (!targetDirectory.Exists)
		{
			targetDirectory.Create();
			updateAvailable = true;
		}
		try
		{
			HausUmringeVersionIdentifier identifier = new HausUmringeVersionIdentifier();
			HUVersion installedVersion = identifier.IdentifyVersionFromDir(targetDirectory.FullName);
			_usbVersionHausumringe = identifier.IdentifyVersionFromDir(HausumringePfad.FullName);
			if ((installedVersion != null && _usbVersionHausumringe != null && _usbVersionHausumringe.Date > installedVersion.Date) || (installedVersion == null && _usbVersionHausumringe != null))
			{
				updateAvailable = true;
			}
			tbHausumringe.Text = "Hausumringe";
		}
		catch (Exception)
		{
		}
		// Exceptions are swallowed, so an error after the folder existed reports the data as
		// current.
		return !updateAvailable;
	}

	/// <summary>
	/// SHFileOperation takes lists of paths, each ending in a null character and the whole list in
	/// one more, hence the two "\0" suffixes; true means the call returned 0.
	/// </summary>
	public static bool CopyFileOrFolder(string source, string dest, bool confirmOverwrites)
	{
		ShFileOP fileOp = new ShFileOP
		{
			wFunc = FO_COPY
		};
		fileOp.pFrom = source + "\0\0";
		fileOp.pTo = dest + "\0\0";
		fileOp.lpszProgressTitle = "Kopieren";
		if (confirmOverwrites)
		{
			fileOp.fFlags = FOF_ALLOWUNDO;
		}
		else
		{
			// FOF_NOCONFIRMATION replaces existing files without prompts.
			fileOp.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION;
		}
		return SHFileOperation(ref fileOp) == 0;
	}

	private void btnGPSTreiberInstallieren_Click(object sender, RoutedEventArgs e)
	{
		using Process process = new Process
		{
			StartInfo = 
			{
				FileName = Path.Combine(GetExecutingDirectory(), "Setup Files\\PL2303_Prolific_DriverInstaller_v1417.exe"),
				UseShellExecute = false
			}
		};
		process.Start();
		process.WaitForExit();
		// The rescan marks the GPS driver installed when its registry entry appears, which hides
		// the button.
		GetUninstallStrings();
		UpdateViewCheckAccess();
	}

	private void btnDisplayLinkInstallieren_Click(object sender, RoutedEventArgs e)
	{
		using Process process = new Process
		{
			StartInfo = 
			{
				FileName = Path.Combine(GetExecutingDirectory(), "Setup Files\\DisplayLink_7.0M0.exe"),
				UseShellExecute = false
			}
		};
		process.Start();
		process.WaitForExit();
		GetUninstallStrings();
		UpdateViewCheckAccess();
	}

	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		// Brings the window to the foreground once it has loaded.
		Activate();
	}

	/// <summary>
	/// Field order and types mirror the shell's SHFILEOPSTRUCT, so the unused private fields must
	/// stay to keep the layout. CharSet.Auto selects the Unicode form to match the imported
	/// function.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	private struct ShFileOP
	{
		private readonly IntPtr hwnd;

		public int wFunc;

		public string pFrom;

		public string pTo;

		public short fFlags;

		[MarshalAs(UnmanagedType.Bool)]
		private readonly bool fAnyOperationsAborted;

		private readonly IntPtr hNameMappings;

		public string lpszProgressTitle;
	}
}
