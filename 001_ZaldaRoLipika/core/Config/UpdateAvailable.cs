using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ZaldaRo.Word.Config;

namespace ZaldaRo.Lipika.Config
{
    public class ReleaseData
    {
        public string UpdateLink { get; set; }
    }

    /// <summary>
    /// The updates that the Lipika service lists in releases.json under its url (the
    /// ZaldaRoServiceUrl setting), and their download.
    /// </summary>
    public class UpdateAvailable
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// A link relative to the list is taken from the service.
        /// </summary>
        public async Task<List<ReleaseData>> GetAvailableUpdatesList()
        {
            string root = ConfigOption.Read("").ZaldaRoServiceUrl;
            Uri list = new Uri(new Uri(root.EndsWith("/") ? root : root + "/"), "releases.json");
            List<ReleaseData> releases = JsonSerializer.Deserialize<List<ReleaseData>>(await Client.GetStringAsync(list));
            releases.ForEach(x => x.UpdateLink = new Uri(list, x.UpdateLink).ToString());
            return releases;
        }

        /// <summary>
        /// Downloads the file to a temporary file and returns its path.
        /// </summary>
        public async Task<string> DownloadFileFromGoogleDrive(string url)
        {
            string file = Path.GetTempFileName();
            await File.WriteAllBytesAsync(file, await Client.GetByteArrayAsync(ToDownloadLink(url)));
            return file;
        }

        /// <summary>
        /// A Drive share link (.../file/d/ID/view) becomes its direct download; other links stay.
        /// </summary>
        public static string ToDownloadLink(string url)
        {
            Match match = Regex.Match(url, @"drive\.google\.com/file/d/([^/?]+)");
            return match.Success ? "https://drive.google.com/uc?export=download&id=" + match.Groups[1].Value : url;
        }
    }
}
