// Stand-in for Mono.Android's Java.IO file classes (File, FileDescriptor, FileInputStream,
// FileOutputStream, the readers and writers over a stream): each does its work on .NET streams.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/File", DoNotGenerateAcw = true)]
    public class File : Java.Lang.Object
    {
        public File(string pathname) { AbsolutePath = System.IO.Path.GetFullPath(pathname); }

        public string AbsolutePath { get; }
        /// <summary>
        /// Path gives the absolute form here, unlike Java, whose getPath returns the pathname as it
        /// was passed.
        /// </summary>
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
    }

    [Register("java/io/FileDescriptor", DoNotGenerateAcw = true)]
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(Stream stream) { Stream = stream; }

        internal Stream Stream { get; }
    }

    [Register("java/io/FileInputStream", DoNotGenerateAcw = true)]
    public class FileInputStream : Java.Lang.Object
    {
        readonly Stream stream;

        public FileInputStream(File file)
        {
            // Only IOException becomes FileNotFoundException; an UnauthorizedAccessException from
            // .NET passes through, where Java throws FileNotFoundException also when access is
            // denied.
            try
            {
                stream = System.IO.File.OpenRead(file.AbsolutePath);
            }
            catch (System.IO.IOException e)
            {
                throw new FileNotFoundException(e.Message);
            }
        }

        /// <summary>As Java's: the count read, or -1 at the end of the stream.</summary>
        public int Read(byte[] b)
        {
            var count = stream.Read(b, 0, b.Length);
            return count == 0 && b.Length > 0 ? -1 : count;
        }

        public void Close() => stream.Dispose();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
        }
    }

    [Register("java/io/FileOutputStream", DoNotGenerateAcw = true)]
    public class FileOutputStream : Java.Lang.Object
    {
        readonly Stream stream;

        public FileOutputStream(FileDescriptor fdObj) { stream = fdObj.Stream; }

        public void Write(byte[] b, int off, int len) => stream.Write(b, off, len);

        public void Close() => stream.Dispose();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
        }
    }

    [Register("java/io/FileNotFoundException", DoNotGenerateAcw = true)]
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    [Register("java/io/InputStreamReader", DoNotGenerateAcw = true)]
    public class InputStreamReader : Java.Lang.Object
    {
        public InputStreamReader(Stream @in) { Reader = new StreamReader(@in); }

        internal StreamReader Reader { get; }
    }

    [Register("java/io/BufferedReader", DoNotGenerateAcw = true)]
    public class BufferedReader : Java.Lang.Object
    {
        readonly StreamReader reader;

        public BufferedReader(InputStreamReader @in) { reader = @in.Reader; }

        public bool Ready() => reader.BaseStream.CanRead && !reader.EndOfStream;

        public long Skip(long n)
        {
            // A negative n returns 0 here, unlike Java, whose BufferedReader.skip throws
            // IllegalArgumentException.
            long skipped = 0;
            while (skipped < n && reader.Read() >= 0)
                skipped++;
            return skipped;
        }

        public void Close() => reader.Dispose();
    }

    [Register("java/io/OutputStreamWriter", DoNotGenerateAcw = true)]
    public class OutputStreamWriter : Java.Lang.Object
    {
        public OutputStreamWriter(Stream @out) { Writer = new StreamWriter(@out); }

        internal StreamWriter Writer { get; }
    }

    [Register("java/io/BufferedWriter", DoNotGenerateAcw = true)]
    public class BufferedWriter : Java.Lang.Object
    {
        readonly StreamWriter writer;

        public BufferedWriter(OutputStreamWriter @out) { writer = @out.Writer; }

        public Task FlushAsync() => writer.FlushAsync();

        public void Close() => writer.Dispose();
    }
}
