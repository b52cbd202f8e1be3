/*
 * Keeps the program's company, licence, module, trial and block state in static fields and keeps
 * it in step with a remote service. Every remote call goes through GetWebResponse, which clears
 * mResponse and mError and then fills one of them, so callers read those fields straight after the
 * call. Stored parameters reach this state through Code, which splits a decoded value on '|' and
 * dispatches on its first part. Codes from the server arrive AES-encoded and must pass a Match
 * check before they change anything. Set applies the installation date, then the employee limit,
 * then the block state; the limit reads mTrial and the module flags, so those must already be set
 * when Set runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace PelviRel
{
    public class Expert
    {
        /// <summary>
        /// Network addresses of this machine, filled by Init. LicenceData.MatchNetworks iterates
        /// this list, so it stays null, and unusable for matching, until Init has run.
        /// </summary>
        public static List<string> mNetworks;

        public static string mCompanyName = "";
        public static string mCompanyAddress = "";
        public static string mCompanyNumber = "";
        public static string mInstallation = "";

        public static bool mTrial = false;
        public static bool mTrialRun = false;
        public static int mTrialDays = 0;
        public static int mTrialMaxDays = 45;
        /// <summary>
        /// The stored parameter that SetTrial rewrites. SetTrialData sets it when a "Demo"
        /// parameter is decoded.
        /// </summary>
        public static Parameter mTrialParameter;
        /// <summary>
        /// Decoded parts of the Demo parameter: [0] is "Demo", [1] is the date of the last trial
        /// check, and [2] is the number of days used.
        /// </summary>
        public static string[] mTrialData;
        public static DateTime mTrialLast;

        public static bool mModuleRCP = false;
        public static bool mModuleFR = false;
        public static bool mModuleVE = false;
        public static bool mModuleDE = false;

        /// <summary>
        /// SetMaxEmployees treats 20 as the default that no code has changed yet, and
        /// IsUnlimitedEmployees treats 999999 as unlimited.
        /// </summary>
        public static int mMaxEmployees = 20;
        /// <summary>
        /// Codes and the installation date only ever move these two end dates later, never earlier.
        /// </summary>
        public static DateTime mUpdates = new DateTime(2000, 1, 1);
        public static DateTime mSupport = new DateTime(2000, 1, 1);

        public static string mResponse = "";
        public static string mError = "";

        public static bool mBlock = false;
        /// <summary>
        /// Decoded Block parameter: [1] is the company number, [2] is "True" or "False", and the
        /// optional [3] is a day count from 2000-01-01.
        /// </summary>
        public static string[] mBlockCode = null;

        public static bool[] mStatus = null;

        public static void Init()
        {
            mNetworks = Helper.GetNetworkAddress();
        }

        /// <summary>
        /// Builds the plain request as '|'-separated key:value pairs, the same layout
        /// LicenceData.Set parses. The d value is the whole number of days since 2000-01-01.
        /// </summary>
        public static string LicenceGenerate()
        {
            string strNetworks = "";
            List<string> networks = Helper.GetNetworkAddress();
            for (int i = 0; i < networks.Count; i++)
            {
                if (i < 3)
                    strNetworks += networks[i] + ":";
            }
            return "v:3" +
                   "|n:" + mCompanyNumber +
                   "|p:" + Settings.mCode +
                   "|a:request" +
                   "|d:" + GetDateTimeDays() +
                   "|x:" + Helper.GetNetworks();
        }

        /// <summary>
        /// Sends the request AES-encrypted and URL-encoded. Only when the server accepts it is the
        /// plain request stored through Licence.Set; otherwise the error is shown and false is
        /// returned.
        /// </summary>
        public static bool LicenceSend()
        {
            string request = LicenceGenerate();
            if (GetWebResponse("action=licenceRequest&number=" + mCompanyNumber + "&request=" + UrlCode(request)))
            {
                Licence.Set(request);
                return true;
            }
            MessageBox.Show(mError, "Licencja", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Runs the status check, then asks for licences. Each response line has the form
        /// "id|encoded"; lines that do not split into exactly two parts are skipped. The first line
        /// that decodes to a matching, generated licence is confirmed back to the server by its id.
        /// Only after that confirmation is the licence re-encoded with Helper.Code, stored and
        /// saved, and the loop ends there.
        /// </summary>
        public static void LicenceCheck(Licence licence)
        {
            CheckStatus();
            if (GetWebResponse("action=licenceCheck&number=" + mCompanyNumber))
            {
                string[] responses = mResponse.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string response in responses)
                {
                    string[] data = response.Split(new char[] { '|' });
                    if (data.Length != 2)
                    {
                        continue;
                    }
                    string code = DecodeAES(data[1]);
                    LicenceData details = new LicenceData(code);
                    if (details.Match() && details.Generated())
                    {
                        if (GetWebResponse("action=licenceGenerated&id=" + data[0]))
                        {
                            licence.mCode = Helper.Code(code);
                            licence.mDetails.Set(code);
                            licence.Update(Licence.Base.Licence);
                            return;
                        }
                    }
                }
            }
            // Every GetWebResponse clears mError, so this shows only the error from the last
            // request made.
            if (mError != "")
                MessageBox.Show(mError, "Licencja", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Splits the decoded parameter value and dispatches on its first part; any other first
        /// part is ignored.
        /// </summary>
        public static void Code(Parameter parameter)
        {
            parameter.mCode = Helper.Decode(parameter.mValue).Split(new char[] { '|' });
            switch (parameter.mCode[0])
            {
                case "Demo": SetTrialData(parameter, parameter.mCode); break;
                case "Company": SetCompany(parameter.mCode); break;
                case "Activation": SetCode(parameter.mCode); break;
                case "Block": SetBlock(parameter.mCode); break;
            }
        }

        /// <summary>
        /// Uses the same "id|encoded" line format as LicenceCheck, but here every matching line is
        /// confirmed and applied, and its still-encoded part is stored through Parameter.AddCode.
        /// Returns how many codes were applied.
        /// </summary>
        public static int CheckCodes()
        {
            CheckStatus();
            int code = 0;
            if (GetWebResponse("action=codeCheck&number=" + mCompanyNumber))
            {
                string[] responses = mResponse.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string response in responses)
                {
                    string[] data = response.Split(new char[] { '|' });
                    CodeData details = new CodeData(DecodeAES(data[1]));
                    if (details.Match())
                    {
                        if (GetWebResponse("action=codeGenerated&id=" + data[0]))
                        {
                            code++;

                            SetCode(details);

                            Parameter.AddCode(data[1]);
                        }
                    }
                }
            }
            if (mError != "")
                MessageBox.Show(mError, "Licencja", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return code;
        }

        /// <summary>
        /// Returns null when there are not exactly two parts, when the code part is empty, or when
        /// the decoded code does not match this company and machine.
        /// </summary>
        public static CodeData ParseMatchCode(string[] data)
        {
            if (data.Length != 2 || data[1] == "")
                return null;

            CodeData details = new CodeData(DecodeAES(data[1]));
            return details.Match() ? details : null;
        }

        public static void SetCode(string[] data)
        {
            SetCode(ParseMatchCode(data));
        }

        /// <summary>
        /// Module codes only ever set their flag, never clear it. "mp" raises the employee limit,
        /// or replaces it outright while the limit is unlimited: with a limit of 999999 and mp 50
        /// the limit becomes 50, while with a limit of 30 and mp 25 it stays 30. "ba" and "wt"
        /// carry day counts from 2000-01-01.
        /// </summary>
        public static void SetCode(CodeData data)
        {
            if (data == null)
                return;
            switch (data.mCode)
            {
                case "rcp": mModuleRCP = true; break;
                case "fr": mModuleFR = true; break;
                case "ve": mModuleVE = true; break;
                case "de": mModuleDE = true; break;
                case "mp":
                    int mp = ParseNumber(data.mValue);
                    if (IsUnlimitedEmployees() || mp > mMaxEmployees)
                        mMaxEmployees = mp;
                    break;
                case "ba":
                    DateTime ba = ParseDateTimeDays(data.mValue);
                    if (ba > mUpdates)
                        mUpdates = ba;
                    break;
                case "wt":
                    DateTime wt = ParseDateTimeDays(data.mValue);
                    if (wt > mSupport)
                        mSupport = wt;
                    break;
            }
        }

        /// <summary>
        /// Returns 0 for empty or non-numeric text, since TryParse leaves num at 0 when it fails.
        /// </summary>
        public static int ParseNumber(string number)
        {
            int num = 0;
            if (number != "")
                int.TryParse(number, out num);
            return num;
        }

        /// <summary>
        /// The reply is either "denied", meaning free updates have ended, or a version string. A
        /// reply of "3.0.50" is greater than 3.0.48 and opens FormUpdate; an equal or unparsable
        /// version shows the up-to-date message.
        /// </summary>
        public static void CheckUpdate()
        {
            CheckStatus();
            if (GetWebResponse("action=version&number=" + mCompanyNumber + "&program=" + Settings.mCode + "&version=3.0.48" + "&trial=" + (mTrial ? "1" : "0")))
            {
                if (mResponse != "denied")
                {
                    Version actualVersion = new Version();
                    Version newVersion = new Version();
                    if (Version.TryParse("3.0.48", out actualVersion) && Version.TryParse(mResponse, out newVersion) && newVersion > actualVersion)
                        new FormUpdate(mResponse).ShowDialog();
                    else
                        MessageBox.Show("Aktualnie posiadasz najnowszą wersję programu.", "Aktualizacja programu", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show("Niestety zakończył się już okres bezpłatnych aktualizacji.\nAby ponownie korzystać z bezpłatnych aktualizacji należy zakupić odpowiedni kod.", "Aktualizacja programu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show(mError, "Aktualizacja programu", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// If the request fails, the state is left as it is. An "ok" reply removes any stored
        /// block. Any other non-empty reply is decoded and split on '|'; a "block" instruction
        /// stores a Block parameter dated a few days ahead, but only while no block code is already
        /// held.
        /// </summary>
        public static void CheckStatus()
        {
            if (!GetWebResponse("action=status&number=" + mCompanyNumber + "&program=" + Settings.mCode + "&version=3.0.48"))
                return;
            if (mResponse == "ok")
            {
                if (mBlockCode != null)
                {
                    mBlockCode = null;
                    Parameter.SetCodeBlock("Block|" + mCompanyNumber + "|False");
                }
            }
            else if (mResponse != "")
            {
                string[] instructions = DecodeAES(mResponse).Split(new char[] { '|' });
                foreach (string instruction in instructions)
                {
                    switch (instruction)
                    {
                        case "block": break;
                        // Every instruction other than "block" is skipped.
                        default: continue;
                    }
                    if (mBlockCode == null)
                        Parameter.SetCodeBlock("Block|" + mCompanyNumber + "|True|" + GetDateTimeDaysBlock());
                }
            }
        }

        public static bool CheckCompany(string number)
        {
            // An empty number never matches, even when mCompanyNumber is also empty.
            if (number == "" || number != mCompanyNumber)
                return false;
            return true;
        }

        /// <summary>
        /// Any reply that contains "error" anywhere counts as a failure. The exact replies
        /// "sqlerror" and "error" get their own messages, and everything else gets the connection
        /// message; exceptions get the connection message too. A true result means mResponse holds
        /// the reply body.
        /// </summary>
        private static bool GetWebResponse(string data)
        {
            mResponse = "";
            mError = "";
            try
            {
                WebRequest webRequest = WebRequest.Create("http://www.vendor.example/pelvirel/expert.php?" + data);
                webRequest.Credentials = new NetworkCredential("<USERNAME>", "<PASSWORD>");
                WebResponse webResponse = webRequest.GetResponse();
                StreamReader readStream = new StreamReader(webResponse.GetResponseStream());
                mResponse = readStream.ReadToEnd();
                if (mResponse.IndexOf("error") != -1)
                {
                    switch (mResponse)
                    {
                        case "sqlerror": mError = "Błąd SQL podczas przetwarzania danych po stronie serwera!"; break;
                        case "error": mError = "Błąd podczas przetwarzania danych po stronie serwera!"; break;
                        default: mError = "Błąd podczas wysyłania danych!\nSprawdź czy jest poprawne połączenie z internetem."; break;
                    }
                    return false;
                }
            }
            catch
            {
                mError = "Błąd podczas wysyłania danych!\nSprawdź czy jest poprawne połączenie z internetem.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// URL-encodes the Base64 text so that its '+', '/' and '=' characters survive in the query
        /// string.
        /// </summary>
        private static string UrlCode(string data)
        {
            return HttpUtility.UrlEncode(CodeAES(data));
        }

        public static void SetTrialData(Parameter parameter, string[] data)
        {
            mTrialParameter = parameter;
            mTrialData = data;
        }

        /// <summary>
        /// With a debugger attached the program counts as in trial and no days are counted.
        /// Otherwise this reads the Demo data, which SetTrialData must have set. Nothing changes,
        /// and mTrial stays false, once the used days reach the maximum or when the clock is
        /// earlier than the last check. The counter adds whole calendar days since the last check:
        /// last checked on the 3rd with 10 days used, and run on the 5th, gives 12 days and the
        /// trial stays on. The result is saved through SetTrial.
        /// </summary>
        public static void CheckTrial()
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                mTrial = true;
                mTrialDays = 0;
                return;
            }
            mTrialLast = DateTime.Parse(mTrialData[1]);
            mTrialDays = int.Parse(mTrialData[2]);
            if (mTrialDays >= mTrialMaxDays || DateTime.Now < mTrialLast)
                return;
            // A year of 1900 marks a first run. If a licence already exists at that point, the
            // trial is recorded as fully used and is not turned on.
            if (mTrialLast.Year == 1900)
            {
                mTrialLast = DateTime.Now;
                if (Licence.mExist)
                {
                    mTrialLast = mTrialLast.AddDays(-mTrialMaxDays);
                    mTrialDays = mTrialMaxDays;
                    SetTrial();
                    return;
                }
            }
            // Both dates are cut to midnight so that only calendar days count, not hours.
            DateTime dayTrial = new DateTime(mTrialLast.Year, mTrialLast.Month, mTrialLast.Day);
            DateTime dayNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            mTrialLast = DateTime.Now;
            // On a first run with no licence, both dates are today, so nothing is added.
            mTrialDays += (dayNow - dayTrial).Days;
            if (mTrialDays < mTrialMaxDays)
                mTrial = true;
            else
                mTrialDays = mTrialMaxDays;
            SetTrial();
        }

        public static int GetTrialDays()
        {
            return mTrialMaxDays - mTrialDays;
        }

        public static string GetTrialDaysInfo()
        {
            // A value of 1 or less takes the singular word "dzień"; larger values take "dni".
            int days = mTrialMaxDays - mTrialDays;
            return days.ToString() + (days > 1 ? " dni" : " dzień");
        }

        public static void SetTrialButtonInfo(Button button)
        {
            if (mTrial)
                button.Text += "\n(pozostało " + GetTrialDaysInfo() + ")";
            else
            {
                button.Text += " (pozostało 0 dni)";
                // Outside the trial the button shows zero days left and is disabled.
                button.Enabled = false;
            }
        }

        public static void SetTrialFormInfo(Form form)
        {
            // The marker check keeps repeated calls from appending the suffix twice.
            if (form.Text.IndexOf("(wersja trial)") != -1)
                return;
            form.Text += " - (wersja trial)";
        }

        public static void SetTrialLabelInfo(Label label)
        {
            label.Text = "Aby umożliwić Państwu zapoznanie się z wszystkimi dostępnymi modułami, program będzie uruchomiony w wersji trial jeszcze przez " + GetTrialDaysInfo() + ".";
        }

        /// <summary>
        /// Takes the days remaining. For example, days = 10 gives mTrialDays = 35 with the 45-day
        /// maximum.
        /// </summary>
        public static void SetTrial(int days)
        {
            mTrialDays = mTrialMaxDays - days;
            SetTrial();
        }

        public static void SetTrial()
        {
            // Writes "Demo|last date|days used" back to the stored parameter in the encoded form.
            mTrialParameter.mValue = Helper.Code("Demo|" + Helper.ToDate(mTrialLast) + "|" + mTrialDays.ToString());
            mTrialParameter.Update();
        }

        public static void Set()
        {
            SetInstalation();
            SetMaxEmployees();
            SetBlock();
        }

        public static bool SetCompany(string name, string address)
        {
            // A name or address of five characters or fewer has to be confirmed by the user before
            // anything is sent.
            if (name.Length > 5 && address.Length > 5 || MessageBox.Show(FormMain.mInstance, "Czy na pewno chcesz zatwierdzić powyższe dane?\n\nPodając nieprawidłowe dane, można zablokować możliwość wygenerowania licencji lub innych rozszerzeń programu!", "Dane firmowe", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // With a number already registered, this sends the version and the name and
                // address updates, then saves them locally.
                if (CheckCompany())
                {
                    SetVesion("3.0.48");
                    GetWebResponse("action=companyUpdate&number=" + mCompanyNumber + "&type=name&value=" + HttpUtility.UrlEncode(name));
                    GetWebResponse("action=companyUpdate&number=" + mCompanyNumber + "&type=address&value=" + HttpUtility.UrlEncode(address));

                    Parameter.Set("CompanyName", name);
                    Parameter.Set("CompanyAddress", address);

                    mCompanyName = name;
                    mCompanyAddress = address;

                    return true;
                }
                else
                {
                    string result;
                    // A new company number is the number of seconds since 2000-01-01; for example,
                    // exactly 100 days after that date gives 8640000.
                    TimeSpan days = DateTime.Now - new DateTime(2000, 1, 1);
                    days = new TimeSpan(days.Ticks);
                    result = ((int)days.TotalSeconds).ToString();
                    if (GetWebResponse("action=company&number=" + result + "&name=" + HttpUtility.UrlEncode(name) + "&address=" + HttpUtility.UrlEncode(address) + "&program=" + Settings.mCode + "&version=3.0.48" + "&installation=" + mInstallation))
                    {
                        mCompanyName = name;
                        mCompanyAddress = address;
                        mCompanyNumber = result;

                        Parameter.AddComapnyCode();
                        Parameter.Set("CompanyName", name);
                        Parameter.Set("CompanyAddress", address);

                        return true;
                    }
                    else
                        MessageBox.Show(mError, "Dane firmowe", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;
        }

        public static void SetCompany(string[] data)
        {
            // A number is accepted only when it is longer than three characters.
            if (data.Length == 2 && data[1] != "" && data[1].Length > 3)
                mCompanyNumber = data[1];
        }

        /// <summary>
        /// The company counts as registered once its number is longer than three characters.
        /// </summary>
        public static bool CheckCompany()
        {
            return mCompanyNumber.Length > 3 ? true : false;
        }

        public static void SetActivation(string[] data)
        {
            // Needs exactly three parts, and the middle part must be this company's number.
            if (data.Length != 3 || !CheckCompany(data[1]))
                return;
            switch (data[2])
            {
                case "rcp": mModuleRCP = true; break;
                case "fr": mModuleFR = true; break;
                case "ve": mModuleVE = true; break;
                case "de": mModuleDE = true; break;
            }
        }

        /// <summary>
        /// Acts only while the limit is still the default 20. In trial, or with no module active,
        /// the limit becomes unlimited.
        /// </summary>
        public static void SetMaxEmployees()
        {
            if (mMaxEmployees != 20)
                return;
            if (mTrial || !mTrial && !mModuleRCP && !mModuleFR && !mModuleVE && !mModuleDE)
                mMaxEmployees = 999999;
        }

        public static bool IsUnlimitedEmployees()
        {
            return mMaxEmployees == 999999 ? true : false;
        }

        public static void SetBlock(string[] data)
        {
            mBlockCode = data;
        }

        /// <summary>
        /// A "False" code drops the stored block and a "True" code turns it on. With a fourth part,
        /// the block starts once today reaches that day count; it is then saved with day 0, which
        /// always lies in the past, so the next start blocks at once. Without a fourth part the
        /// block applies immediately.
        /// </summary>
        public static void SetBlock()
        {
            if (mBlockCode == null || mBlockCode.Length < 3 || !CheckCompany(mBlockCode[1]))
                return;
            switch (mBlockCode[2])
            {
                case "True":
                    break;
                case "False":
                    mBlockCode = null;
                    return;
                default:
                    return;
            }
            mBlock = false;
            if (mBlockCode.Length == 4)
            {
                DateTime dateNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                DateTime dateBlock = ParseDateTimeDays(mBlockCode[3]);
                if (dateNow >= dateBlock)
                {
                    mBlock = true;
                    Parameter.SetCodeBlock("Block|" + mCompanyNumber + "|True|0");
                }
            }
            else
                mBlock = true;
        }

        /// <summary>
        /// Blocked only while a block code is held and the block flag is set.
        /// </summary>
        public static bool Block()
        {
            return mBlockCode != null && mBlock ? true : false;
        }

        /// <summary>
        /// Support runs to three months after installation and updates to twelve months after it,
        /// unless a later date is already held. A date that cannot be parsed is still stored but
        /// moves no date.
        /// </summary>
        public static void SetInstalation(string date)
        {
            mInstallation = date;
            DateTime installation;
            if (DateTime.TryParse(date, out installation))
            {
                if (installation.AddMonths(3) > mSupport)
                    mSupport = installation.AddMonths(3);
                if (installation.AddMonths(12) > mUpdates)
                    mUpdates = installation.AddMonths(12);
            }
        }

        public static void SetInstalation()
        {
            // On a first run with no installation date, today's date is recorded and saved.
            if (mInstallation == "")
            {
                SetInstalation(DateTime.Now.ToString("yyyy-MM-dd"));
                Parameter.Set("Installation", DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        public static void SetVesion(string version)
        {
            GetWebResponse("action=companyUpdate&number=" + mCompanyNumber + "&type=" + Settings.mCode + "&value=" + version);
        }

        public static void SetFitter()
        {
            if (CheckCompany())
            {
                FormTextBox form = new FormTextBox("Wpisz swój kod instalatora");
                if (form.ShowDialog(FormMain.mInstance) == DialogResult.OK)
                    SetFitter(form.GetText());
            }
            else
                MessageBox.Show(FormMain.mInstance, "Nie można ustawić kodu instalatora ponieważ nie zostały uzupełnione podstawowe dane firmowe.", "Instalator", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void SetFitter(string fitter)
        {
            GetWebResponse("action=companyUpdate&number=" + mCompanyNumber + "&type=fitter&value=" + fitter);
            // Success is judged only by the exact reply "ok".
            if (mResponse == "ok")
                MessageBox.Show("Kod został zapisany.", "Instalator", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(mError, "Instalator", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void SetSupport()
        {
            // The support end date is inclusive, compared as a calendar date. Process.Start looks
            // for support.exe by a relative path.
            if (new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) <= mSupport)
            {
                try
                {
                    System.Diagnostics.Process.Start("support.exe");
                }
                catch (Exception exc)
                {
                    MessageBox.Show(FormMain.mInstance, "Nie można uruchomić programu wsparcia technicznego.\n\n" + exc.Message, "Wsparcie techiczne", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
                MessageBox.Show(FormMain.mInstance, "Zakończył się okres wsparcia technicznego. Aby móc dalej Państwu świadczyć usługę wsparcia techicznego należy ją przedłużyć na kolejny okres.", "Wsparcie techiczne", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static bool IsActiveModuleRcp()
        {
            // Trial mode enables these modules even when no code has been bought.
            return mModuleRCP || mTrial ? true : false;
        }

        public static bool IsActiveModulePhoto()
        {
            return mModuleFR || mTrial ? true : false;
        }

        public static int GetDateTimeDays()
        {
            // Counts whole days from 2000-01-01, the same base that ParseDateTimeDays uses to
            // decode.
            TimeSpan result = DateTime.Now - new DateTime(2000, 1, 1);
            result = new TimeSpan(result.Ticks);
            return result.Days;
        }

        public static int GetDateTimeDaysBlock()
        {
            DateTime date = DateTime.Now;
            // Random.Next excludes its upper bound, so the block date lands 5 to 7 days from now.
            TimeSpan result = date.AddDays(new Random().Next(5, 8)) - new DateTime(2000, 1, 1);
            result = new TimeSpan(result.Ticks);
            return result.Days;
        }

        /// <summary>
        /// Text that is not a number gives 2000-01-01 itself.
        /// </summary>
        public static DateTime ParseDateTimeDays(string data)
        {
            int days = 0;
            if (int.TryParse(data, out days))
                return new DateTime(2000, 1, 1).AddDays(days);
            return new DateTime(2000, 1, 1);
        }

        /// <summary>
        /// Encrypts with AES using a fixed key and IV and returns Base64. StreamWriter writes
        /// UTF-8. Any exception gives an empty string.
        /// </summary>
        public static string CodeAES(string text)
        {
            try
            {
                byte[] code;
                using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                {
                    aes.Key = Encoding.ASCII.GetBytes("<AES-KEY-16BYTE>");
                    aes.IV = Encoding.ASCII.GetBytes("<AES-IV-16BYTES>");
                    ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter writer = new StreamWriter(csEncrypt))
                            {
                                writer.Write(text);
                            }
                            // Disposing the writer closes the CryptoStream, which writes the final
                            // padded block. So this ToArray, taken after it, holds the whole
                            // ciphertext; ToArray still works on a closed MemoryStream.
                            code = msEncrypt.ToArray();
                        }
                    }
                }
                return Convert.ToBase64String(code);
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Reverses CodeAES. Invalid Base64 or bad padding ends in the catch, which returns an
        /// empty string; a LicenceData built from that has no version and fails Match.
        /// </summary>
        public static string DecodeAES(string text)
        {
            string data = "";
            try
            {
                using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                {
                    aes.Key = Encoding.ASCII.GetBytes("<AES-KEY-16BYTE>");
                    aes.IV = Encoding.ASCII.GetBytes("<AES-IV-16BYTES>");
                    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                    using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(text)))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader reader = new StreamReader(csDecrypt))
                            {
                                data = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch { }
            return data;
        }
    }
}
