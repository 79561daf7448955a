using System.IO;
using ZaldaRo.Word.IO;

namespace ZaldaRo.ML.Data
{
    public class NativeFactoryManager
    {
        /// <summary>
        /// Opens the workspace of the store at corpus and learns from every .txt under its
        /// document repository. The speller list is read separately, by WordManager.ReadSpeller.
        /// </summary>
        public IWordManager CreateWordManager(string corpus, string workspace)
        {
            DiskDb db = new DiskDb(corpus).InitDbFolder(workspace);
            WordManager manager = new WordManager(db);
            foreach (string file in Directory.EnumerateFiles(db.DocumentRepository.RootDirectory, "*.txt", SearchOption.AllDirectories))
            {
                manager.Learn(File.ReadAllText(file));
            }
            return manager;
        }
    }
}
