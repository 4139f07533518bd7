/*
 * Downloads the version manifest as JSON and maps it onto VersionInfo by property name with
 * JavaScriptSerializer. HTTP failures surface as exceptions from GetStringAsync.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using InstallerEvmeTo.Models;
namespace InstallerEvmeTo.Services
{
    public class VersionInfoService
    {
        public async Task<VersionInfo> GetVersionInfoAsync(string versionInfoUrl)
        {
            string json = await _httpClient.GetStringAsync(versionInfoUrl);

            VersionInfo? versionInfo = new JavaScriptSerializer().Deserialize<VersionInfo>(json);

            // A JSON null body deserializes to null, which is rejected here.
            if (versionInfo == null)
            {
                throw new InvalidDataException("Invalid version.json file.");
            }

            return versionInfo;
        }
        private readonly HttpClient _httpClient = new HttpClient();
    }
}
