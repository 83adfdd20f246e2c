// Stand-in for the file-picker plug-in, which no registry here serves: PickFile returns the file
// that the phone's user chose last (Choose), or null when nothing was chosen (a cancel).
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public class FilePickerImplementation
    {
        string _ChosenPath;

        public void Choose(string path)
        {
            _ChosenPath = path;
        }

        public Task<FileData> PickFile()
        {
            string path = _ChosenPath;
            _ChosenPath = null;
            if (path == null)
                return Task.FromResult<FileData>(null);
            return Task.FromResult(new FileData { FileName = Path.GetFileName(path), FilePath = path, DataArray = File.ReadAllBytes(path) });
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public class FileData : System.IDisposable
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] DataArray { get; set; }

        public void Dispose()
        {
            DataArray = null;
        }
    }
}
