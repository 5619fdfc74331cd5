/*
 * Begin/End pairs bracket stream access. EndAppend's commit flag keeps or discards appended data,
 * and GetLength reports the stored size.
 */
using System.IO;

namespace ProtoBuf
{
    public interface IExtension
    {
        Stream BeginAppend();

        void EndAppend(Stream stream, bool commit);

        Stream BeginQuery();

        void EndQuery(Stream stream);

        int GetLength();
    }
}
