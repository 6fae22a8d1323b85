/*
 * Loads saves through an enumerator, reports IsLoaded, and writes typed save files.
 */
using System.Collections;

namespace WandWars
{
  public interface ISaveLoader
  {
    bool IsLoaded { get; }
    IEnumerator Load();
    void Save<T>(SaveFile<T> saveFile) where T : SaveFile<T>, new();
  }
}
