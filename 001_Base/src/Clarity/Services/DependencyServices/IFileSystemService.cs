/*
 * File access the Android app registers with DependencyService: reading and saving bytes, checking
 * that a file exists or a PDF can be opened, each answered in a ClassicServiceResponse.
 */
using System.Threading.Tasks;
using Clarity.Services.Entities;

namespace Clarity.Services.DependencyServices
{
    public interface IFileSystemService
    {
        Task<ClassicServiceResponse<byte[]>> ReadAllBytesAsync(string path);

        Task<ClassicServiceResponse<string>> SaveFileAsync(string filename, byte[] data, bool isPostfixNeeded);

        ClassicServiceResponse<bool> FileExists(string filename);

        ClassicServiceResponse<string> CheckPdfOpenAbility(string fileName);
    }
}
