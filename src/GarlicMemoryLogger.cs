/*
 * Writes two tab-separated memory reports to text files in a folder named after the app version.
 * One lists each loaded texture with an estimated byte size and a total. The other counts loaded
 * Unity objects per type name. A file with the same name is overwritten.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// 메모리 기록 : GC 전후의 텍스처와 유니티 오브젝트 목록을 파일로 남김 (addon_gc)
// 파일 위치 : persistentDataPath/Resources/{버전}/{파일이름}.txt
public class GarlicMemoryLogger : MonoBehaviour
{
    string Get_Path(string fileName)
    {
        string folder = Path.Combine(Application.persistentDataPath, "Resources", Application.version);
        // Creates the folder tree if it is missing, so File.WriteAllText does not fail on a fresh
        // install or a new version folder.
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, fileName + ".txt");
    }

    public void SaveTextureMemoryProfilerFile(string fileName)
    {
        StringBuilder builder = new StringBuilder();
        long total = 0;
        foreach (Texture texture in FindObjectsOfType<Texture>())
        {
            // Estimates 4 bytes per pixel whatever the format or mipmaps, e.g. 1024x512 gives
            // 2,097,152. The long cast keeps the product from overflowing int.
            long bytes = (long)texture.width * texture.height * 4;
            total += bytes;
            builder.AppendLine(string.Format("{0}\t{1}x{2}\t{3}", texture.name, texture.width, texture.height, bytes));
        }
        builder.AppendLine(string.Format("total\t{0}", total));
        File.WriteAllText(Get_Path(fileName), builder.ToString());
    }

    public void SaveUnityObjectProfilerFile(string fileName)
    {
        StringBuilder builder = new StringBuilder();
        // Sorted by count descending, so the most numerous types come first.
        var groups = FindObjectsOfType<Object>().GroupBy(o => o.GetType().Name).OrderByDescending(g => g.Count());
        foreach (var group in groups)
        {
            builder.AppendLine(string.Format("{0}\t{1}", group.Key, group.Count()));
        }
        File.WriteAllText(Get_Path(fileName), builder.ToString());
    }
}
