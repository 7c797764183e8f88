/*
 * Declares a COM-exposed dual interface for sending three-string messages and reading a frame
 * count.
 */
using System.Runtime.InteropServices;

namespace Common
{
  [ComVisible(true), Guid("ea4434b8-684b-4b19-9b42-133f1132eb01"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IBridge
  {
    void SendUnityMessage(string go, string method, string param);
    int frameCount { get; }
  }
}
