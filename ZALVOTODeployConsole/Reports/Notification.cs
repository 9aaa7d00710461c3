/*
 * Static helpers that export an XtraReport for a notification in the file format its definition
 * names. Export builds a path under a per-user, per-process temp folder from a random folder name,
 * the report name and a timestamp, and makes that path unique against existing files. It then
 * creates the directory and writes the report. It returns the path, or an empty string when no
 * file was written.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using QuabeNix.Diagnostics;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy.Diagnostics;
using QuabeNix.Reports;

#endregion

namespace QuabeNix.ZALVOTODeploy.Reports
{
	public class Notification
	{
		#region Static Methods

		/// <summary>
		/// Replaces &amp;, &quot;, &lt;, and &gt; characters with their HTML entities.
		/// </summary>
		/// <param name="value"></param>
		/// <returns>The encoded value.</returns>
		[NotNull]
		protected static string EncodeHtml([NotNull] string value)
		{
			// Ampersands are replaced first, so the ampersands of entities added by the later
			// replacements are not encoded again.
			return value.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		protected static string Export(XtraReport report, string reportName, DeploymentDetailReportNotificationDefinition definition)
		{
			var fileName = GetUniqueFileName(GetSafeFileName(reportName, definition.FileFormat));
			Directory.CreateDirectory(new FileInfo(fileName).DirectoryName.AsString());
			switch (definition.FileFormat)
			{
				case OutputFileFormat.Csv:
					report.ExportToCsv(fileName);
					break;

				case OutputFileFormat.Html:
					report.ExportToHtml(fileName);
					break;

				case OutputFileFormat.Image:
					report.ExportToImage(fileName);
					break;

				case OutputFileFormat.Mht:
					report.ExportToMht(fileName);
					break;

				case OutputFileFormat.Pdf:
					report.ExportToPdf(fileName, AccessiblePdf.CreateExportOptions(reportName));
					break;

				case OutputFileFormat.Rtf:
					report.ExportToRtf(fileName);
					break;

				case OutputFileFormat.Text:
					report.ExportToText(fileName);
					break;

				case OutputFileFormat.Xls:
					// TextExportMode.Text writes cells as their displayed text rather than as
					// typed values.
					report.ExportToXls(fileName, new XlsExportOptions(TextExportMode.Text));
					break;

				case OutputFileFormat.Xlsx:
					report.ExportToXlsx(fileName, new XlsxExportOptions(TextExportMode.Text));
					break;

				// None and unknown formats write no file and return an empty string, although the
				// directory has already been created.
				case OutputFileFormat.None:
					return string.Empty;

				default:
					Log.Current.Debug(DeployEventIds.Reporting.ExportFormatNotSupported, $"File format {definition.FileFormat} not defined for export.");
					return string.Empty;
			}

			return fileName;
		}

		private static string GetSafeFileName(string reportName, OutputFileFormat outputFormat)
		{
			// A GUID's 16 bytes give a 24-character Base64 string ending in "=="; dropping those
			// two characters and removing '/' and '+' leaves a folder name of at most 22
			// characters.
			var guid = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
			guid = guid.Length > 2 ? guid.Substring(0, guid.Length - 2).Replace("/", "").Replace("+", "") : guid;

			// "hh" is the 12-hour clock, so 09:15 and 21:15 give the same stamp; the random folder
			// keeps the two files apart.
			var fileName = $"{TempFolder.User.Process.Name}\\DeploymentReports\\{guid}\\{reportName} {DateTime.Now:yyyy-MM-dd_hhmm}.{outputFormat.GetDisplayShort()}";

			var driveLetter = FileSystem.GetDriveLetter(fileName);
			// When the path has a drive letter, only the part after "X:" is passed to
			// MakeSafeFileName, so the colon survives.
			return driveLetter.IsEmpty()
				? FileSystem.MakeSafeFileName(fileName, false)
				: driveLetter + ":" + FileSystem.MakeSafeFileName(fileName.Substring(driveLetter.Length + 1), false);
		}

		protected static string GetUniqueFileName(string originalFilename)
		{
			if (!File.Exists(originalFilename))
			{
				return originalFilename;
			}

			var path = Path.GetDirectoryName(originalFilename);
			var fileName = Path.GetFileNameWithoutExtension(originalFilename).AsString();
			var extension = Path.GetExtension(originalFilename);

			var i = 1;
			// For example, if "report.pdf" exists, the method tries "report (1).pdf", then "report
			// (2).pdf", and so on until a name is free. If the name already holds a number in
			// parentheses, that number becomes the counter and the text from the parenthesis on is
			// dropped.
			if (fileName.Contains("(") && fileName.Contains(")"))
			{
				var start = fileName.IndexOf('(');
				var end = fileName.IndexOf(')', start);
				if (end > start &&
					int.TryParse(fileName.Substring(start + 1, end - start - 1), out i))
				{
					fileName = fileName.Left(start);
				}
			}

			var fileNameFormat = new StringBuilder();
			if (!path.IsEmpty())
			{
				fileNameFormat.Append("{0}\\");
			}
			fileNameFormat.Append("{1} ({2})");
			if (!extension.IsEmpty())
			{
				fileNameFormat.Append("{3}");
			}

			var newFilename = fileNameFormat.ToString().FormatWith(path, fileName, i, extension);
			while (File.Exists(newFilename))
			{
				i++;
				newFilename = fileNameFormat.ToString().FormatWith(path, fileName, i, extension);
			}

			return newFilename;
		}

		#endregion
	}
}
