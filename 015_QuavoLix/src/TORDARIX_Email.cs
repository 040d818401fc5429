using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace QuavoLix
{
    /// <summary>
    /// Collects support information (log files, optional document files) from a TORDARIX add-in and sends it via email.
    /// </summary>
    public class TORDARIX_Email
    {
        private const string CfgSection = "Email";
        private const string SmtpPassword = "<SMTP_PASSWORD>";

        private readonly string _projectName;
        private readonly List<string> _toRecipients = new List<string>();
        private readonly List<string> _ccRecipients = new List<string>();
        private readonly List<string> _bccRecipients = new List<string>();
        private readonly List<string> _attachments = new List<string>();
        private readonly List<string> _sampleDocumentFiles = new List<string>();
        private string _lastError = "";
        private string _subject;
        private string _body = "";

        /// <summary>
        /// Create a mail helper for a given project.
        /// </summary>
        /// <param name="projectName">Name of the project, used as email subject and title.</param>
        public TORDARIX_Email(string projectName)
        {
            _projectName = projectName;
        }

        /// <summary>
        /// Mail helper of the callers that name no project (licence program, add-in support commands).
        /// </summary>
        public TORDARIX_Email() : this("TORDARIX")
        {
        }

        /// <summary>
        /// Show the email dialog with the given subject and the body as the prefilled description, and
        /// send the email if the user confirms.
        /// </summary>
        public bool SendMailPopup(string subject, string body)
        {
            _subject = subject;
            _body = body ?? "";
            return Send(null);
        }

        /// <summary>
        /// Add a recipient to the To field.
        /// </summary>
        /// <param name="mailAddress">Email address.</param>
        /// <returns>True if accepted.</returns>
        public bool AddRecipientTo(string mailAddress)
        {
            // Always returns true. The address is not checked here, and an invalid one makes Send
            // fail when it is added to the message.
            _toRecipients.Add(mailAddress);
            return true;
        }

        /// <summary>
        /// Add a recipient to the CC field.
        /// </summary>
        public bool AddRecipientCC(string mailAddress)
        {
            _ccRecipients.Add(mailAddress);
            return true;
        }

        /// <summary>
        /// Add a recipient to the BCC field.
        /// </summary>
        public bool AddRecipientBCC(string mailAddress)
        {
            _bccRecipients.Add(mailAddress);
            return true;
        }

        /// <summary>
        /// Add a file as attachment.
        /// </summary>
        public void AddAttachment(string fullFileName)
        {
            _attachments.Add(fullFileName);
        }

        /// <summary>
        /// Add a file of the active document that is offered as optional attachment (zipped).
        /// </summary>
        public void AddSampleDocumentFile(string fullFileName)
        {
            _sampleDocumentFiles.Add(fullFileName);
        }

        /// <summary>
        /// Add all files of the given Inventor application's active document and its referenced documents as optional
        /// attachment (zipped).
        /// </summary>
        public void AddActiveDocument(Inventor.Application invApp)
        {
            try
            {
                // invApp may be null. A null application or no open document adds nothing.
                Inventor.Document doc = invApp?.ActiveDocument;
                if (doc == null)
                    return;

                AddSampleDocumentFile(doc.FullFileName);

                // AllReferencedDocuments also covers indirectly referenced documents, so an
                // assembly brings in its subassemblies and their parts.
                foreach (Inventor.Document referenced in doc.AllReferencedDocuments)
                    AddSampleDocumentFile(referenced.FullFileName);
            }
            catch
            {
                // no active document or document not reachable - only attach what is already added
            }
        }

        /// <summary>
        /// Returns the last error message or an empty string.
        /// </summary>
        public string GetLastError()
        {
            return _lastError;
        }

        /// <summary>
        /// Show the email dialog and send the email if user confirms.
        /// </summary>
        /// <param name="owner">Owner window for modal dialogs.</param>
        /// <returns>True if email was sent, false if aborted or failed.</returns>
        public bool Send(IWin32Window owner)
        {
            // Cleared on every call, so after a successful send or a cancelled dialog GetLastError
            // returns an empty string.
            _lastError = "";

            try
            {
                // Checked before the dialog opens so the user does not write a description that
                // cannot be sent.
                if (_toRecipients.Count == 0 && _ccRecipients.Count == 0 && _bccRecipients.Count == 0)
                {
                    _lastError = "No recipient specified.";
                    return false;
                }

                // SMTP settings from .ini
                string smtpHost = GetCfgKey("Host", "smtp.mail.example");
                // A missing or non-numeric Port value falls back to 587.
                int smtpPort = int.TryParse(GetCfgKey("Port", "587"), out int parsedPort) ? parsedPort : 587;
                string smtpUser = GetCfgKey("Username", "support@mail.example");
                string smtpPass = SmtpPassword;

                // Without a FromAddress entry, the sender is the SMTP login account.
                string fromAddress = GetCfgKey("FromAddress", smtpUser);
                string fromDisplayName = GetCfgKey("FromDisplayName", _projectName + " Support");

                // Read from the Localization section rather than Email. The dialog only compares
                // it with "Deutsch".
                string language = GetCfgKey("Language", "English", "Localization");

                // Dialog
                string subject = _subject ?? _projectName + " Support " + DateTime.Now.ToShortDateString() + " " +
                                 DateTime.Now.ToShortTimeString();
                string userName;
                string userEmail;
                string userComment;
                List<string> attachmentFiles;
                List<string> tempFiles;

                // The dialog copies both lists, so zips added in the dialog never end up in
                // _attachments.
                using (frmSupportMail dlg = new frmSupportMail(_projectName,
                                                               language,
                                                               _attachments,
                                                               _sampleDocumentFiles,
                                                               _body))
                {
                    if (dlg.ShowDialog(owner) != DialogResult.OK)
                        return false;

                    // Read inside the using block while the dialog's controls still exist.
                    userName = dlg.UserName;
                    userEmail = dlg.UserEmail;
                    userComment = dlg.UserComment;

                    attachmentFiles = new List<string>(dlg.Attachments);
                    tempFiles = new List<string>(dlg.TempFilesToCleanup);
                }

                // Message
                using (MailMessage mail = new MailMessage())
                {
                    mail.From = new MailAddress(fromAddress, fromDisplayName);

                    foreach (string to in _toRecipients)
                        mail.To.Add(to);

                    foreach (string cc in _ccRecipients)
                        mail.CC.Add(cc);

                    foreach (string bcc in _bccRecipients)
                        mail.Bcc.Add(bcc);

                    mail.Subject = subject;
                    mail.Body = "Name: " + userName + Environment.NewLine +
                                "Email: " + userEmail + Environment.NewLine + Environment.NewLine + userComment;

                    // Reply goes back to the user sending the email
                    mail.ReplyToList.Add(new MailAddress(userEmail, userName));

                    // attachments
                    List<Attachment> attachments = new List<Attachment>();
                    try
                    {
                        foreach (string file in attachmentFiles)
                        {
                            // A file that vanished since the dialog was shown is skipped instead
                            // of failing the send.
                            if (!File.Exists(file))
                                continue;

                            // Each Attachment keeps its file open until it is disposed.
                            Attachment attachment = new Attachment(file);
                            attachments.Add(attachment);
                            mail.Attachments.Add(attachment);
                        }

                        // Send the mail
                        using (SmtpClient client = new SmtpClient(smtpHost, smtpPort))
                        {
                            // SmtpClient secures the connection by STARTTLS, so the server must
                            // offer it on the configured port.
                            client.EnableSsl = true;
                            client.Credentials = new NetworkCredential(smtpUser, smtpPass);
                            client.Send(mail);
                        }
                    }
                    finally
                    {
                        // Runs even when sending throws, releasing the file handles so the zips
                        // can be deleted.
                        foreach (Attachment attachment in attachments)
                            attachment.Dispose();
                    }
                }

                // clean up temporary files (zips), the original log files stay
                foreach (string tempFile in tempFiles)
                {
                    try
                    {
                        // Only reached after a successful send.
                        File.Delete(tempFile);
                    }
                    catch
                    {
                        // best effort, ignore if file cannot be deleted
                    }
                }

                // The success message is shown here, and callers only receive the returned bool.
                MessageBox.Show(owner,
                                "Email sent successfully.",
                                _projectName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the dialog, message building, SMTP or the INI lookup all end
                // here. The message is kept for GetLastError.
                _lastError = ex.Message;

                MessageBox.Show(owner,
                                "Failed to send email:" + Environment.NewLine + ex.Message,
                                _projectName + " - Email Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Runs on success, failure and cancel, so each Send uses up the recipients and
                // files. They must be added again before calling Send a second time.
                _toRecipients.Clear();
                _ccRecipients.Clear();
                _bccRecipients.Clear();
                _attachments.Clear();
                _sampleDocumentFiles.Clear();
            }
        }

        /// <summary>
        /// Reads a key of an ini file section like the Windows function of this name (which Mono does
        /// not have): copies the value, else the default, and returns the number of characters copied.
        /// </summary>
        private static int GetPrivateProfileString(string lpAppName,
                                                   string lpKeyName,
                                                   string lpDefault,
                                                   StringBuilder lpReturnedString,
                                                   int nSize,
                                                   string lpFileName)
        {
            string value = lpDefault;
            string section = "";
            foreach (string raw in File.Exists(lpFileName) ? File.ReadAllLines(lpFileName) : new string[0])
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (eq > 0 && section.Equals(lpAppName, StringComparison.OrdinalIgnoreCase) &&
                         line.Substring(0, eq).Trim().Equals(lpKeyName, StringComparison.OrdinalIgnoreCase))
                    value = line.Substring(eq + 1).Trim();
            }
            value = value.Length < nSize ? value : value.Substring(0, nSize - 1);
            lpReturnedString.Clear().Append(value);
            return value.Length;
        }

        /// <summary>
        /// Retrieves an INI value from the TORDARIX.ini in the Config folder.
        /// </summary>
        private static string GetCfgKey(string key, string defaultValue, string section = CfgSection)
        {
            // The INI is looked up in a Config folder next to this assembly, independent of the
            // working directory.
            string iniFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "",
                                          @"Config\TORDARIX.ini");
            // Values longer than 255 characters are cut off to fit the buffer.
            StringBuilder result = new StringBuilder(256);

            // Returns 0 also when the key exists but is empty, so an empty entry yields the
            // default too.
            if (GetPrivateProfileString(section, key, defaultValue, result, result.Capacity, iniFile) == 0)
            {
                return defaultValue;
            }

            return result.ToString();
        }
    }
}
