/*
 * Streams an HTTP response body into a file while reporting percent complete, for
 * InstallerService.DownloadAsync.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
namespace InstallerEvmeTo.Services
{
    public class DownloadService
    {
        public async Task DownloadFileAsync(string url, string destinationFile, IProgress<double>? progress = null)
        {
            // Reads only the headers first, so the body is streamed rather than buffered in
            // memory. A non-success status throws before the file is created.
            using var response = await _httpClient.GetAsync(
                url,
                HttpCompletionOption.ResponseHeadersRead);

            response.EnsureSuccessStatusCode();

            // Null when the server sends no Content-Length, in which case no progress is reported.
            var totalBytes = response.Content.Headers.ContentLength;

            using var contentStream = await response.Content.ReadAsStreamAsync();
            using var fileStream = new FileStream(
                destinationFile,
                FileMode.Create,
                FileAccess.Write,
                FileShare.None);

            var buffer = new byte[81920];
            long totalRead = 0;
            int bytesRead;

            while ((bytesRead = await contentStream.ReadAsync(buffer,0,buffer.Length)) > 0)
            {
                await fileStream.WriteAsync(buffer,0,bytesRead);

                totalRead+=bytesRead;

                if (totalBytes.HasValue)
                {
                    // For example, 10 MB read out of a 40 MB body gives 25. A report comes once
                    // per chunk of up to 80 KB.
                    double percentage = (double)totalRead / totalBytes.Value*100d;

                    progress?.Report(percentage);
                }
            }
        }

        private readonly HttpClient _httpClient = new HttpClient();
    }
}
