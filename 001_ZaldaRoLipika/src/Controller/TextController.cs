using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace ZaldaRo.Lipika.Controller
{
    /// <summary>
    /// Text from the Ollama server at the OllamaUrl setting, written by the OllamaModel setting.
    /// </summary>
    public class TextController
    {
        private static readonly HttpClient Client = new HttpClient();

        public async Task<string> GetSimpleOllamaChatAsync(string prompt, int maxTokens)
        {
            var config = Setup.Instance.Config;
            var request = new { model = config.GetSetting("OllamaModel"), prompt, stream = false, options = new { num_predict = maxTokens } };
            HttpResponseMessage response = await Client.PostAsJsonAsync(config.GetSetting("OllamaUrl").TrimEnd('/') + "/api/generate", request);
            response.EnsureSuccessStatusCode();
            using JsonDocument answer = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            return answer.RootElement.GetProperty("response").GetString();
        }

        /// <summary>
        /// from and to are language codes, such as "bn" and "en".
        /// </summary>
        public Task<string> TranslateByLibraryAsync(string text, string from, string to)
        {
            return this.GetSimpleOllamaChatAsync($"Translate this text from the language with code {from} to the language with code {to}. Answer with the translation only.\n{text}", 2000);
        }
    }
}
