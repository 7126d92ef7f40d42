/*
 * An attachment: its file name plus content that is already Base64-encoded, which only this
 * assembly can create or read.
 */
namespace Pohoda.Core.ServiceBox
{
   public class ServiceBoxFile
   {
      internal string Name { get; }

      internal string Base64Content { get; }

      internal ServiceBoxFile(string name, string base64Content)
      {
         Name = name;
         Base64Content = base64Content;
      }
   }
}
