/*
 * Integration tests that run AwsFileSystem against a local moto S3 server, which the xunit class
 * fixture starts once for the whole class. Each test instance builds options for a new bucket
 * named "t" plus a GUID, creates that bucket through the raw S3 client, and then wraps it in an
 * AwsFileSystem. Every path given to the file system starts with the bucket name. The tests cover
 * listing, appending, recursive and non-recursive deletes, directory moves, upload errors, line
 * splitting, read-write streams, watcher events fed by SQS, and the refusal of access keys in
 * stored configuration.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.SQS;
using Pelrobex.Utils.FileSystem.Aws;
using Pelrobex.Utils.FileSystem.Common;
using Xunit;

namespace FileSystem.Aws.Tests
{
    /// <summary>
    /// Starts an S3 server (moto) on 127.0.0.1 for the tests; MOTO_SERVER names its command
    /// ("moto_server" on the PATH when unset).
    /// </summary>
    public sealed class MotoServer : IDisposable
    {
        /// <summary>
        /// The server process; Dispose kills it together with its child processes.
        /// </summary>
        private readonly Process _process;

        public MotoServer()
        {
            // Binding to port 0 lets the OS pick a free loopback port, and the listener is stopped
            // at once so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Output and error are redirected so the server's logs don't mix with the test output.
            _process = Process.Start(new ProcessStartInfo(Environment.GetEnvironmentVariable("MOTO_SERVER") ?? "moto_server",
                $"-H 127.0.0.1 -p {port}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Empty handlers plus the asynchronous reads below keep draining both redirected
            // pipes, so a full pipe buffer cannot block the server.
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Url is set before the wait, so it is ready as soon as the constructor returns.
            Url = $"http://127.0.0.1:{port}";
            // Polls up to 100 times, 200 ms apart (about 20 seconds), and the constructor returns
            // on the first TCP connection that succeeds.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(200); }
            }
            // Reached only when all 100 connection attempts failed.
            throw new InvalidOperationException("The S3 server did not start.");
        }

        public string Url { get; }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, not only the launched command.
            _process.Kill(true);
            _process.Dispose();
        }
    }

    public class AwsFileSystemTests : IClassFixture<MotoServer>
    {
        private readonly AwsS3Options _options;
        private readonly AwsFileSystem _fs;
        /// <summary>
        /// "t" plus a 32-digit lowercase hex GUID ("N" format) gives a valid bucket name, and a new
        /// one for every test, because xunit creates a class instance per test.
        /// </summary>
        private readonly string _bucket = "t" + Guid.NewGuid().ToString("N");

        public AwsFileSystemTests(MotoServer server)
        {
            // Path-style addressing and plain HTTP are used because the server is reached by IP
            // and port, where bucket subdomains cannot resolve. The same object is kept in
            // _options so the watcher test can set Notifications on it later.
            var options = _options = new AwsS3Options
            {
                AuthMode = AwsAuthMode.AccessKeys,
                AccessKey = "test",
                SecretKey = "test",
                Region = "us-east-1",
                ServiceUrl = server.Url,
                ForcePathStyle = true,
                UseHttp = true,
                Bucket = _bucket
            };
            // The bucket is created synchronously through a raw client before the file system
            // exists, because a constructor cannot await.
            AwsS3ClientBuilder.Build(options).PutBucketAsync(_bucket).GetAwaiter().GetResult();
            _fs = new AwsFileSystem(options);
        }

        [Fact]
        public void WrittenFilesAreListedAndReadBack()
        {
            // Setup consists of an empty folder, a file that is written and then appended to, and
            // a file in a subfolder. Non-recursive listing must show only a.csv. Recursive listing
            // must count two files, since the empty folder adds none. The folder listing must
            // include the empty folder.
            _fs.Directory.CreateDirectory(_bucket + "/in/empty");
            _fs.File.WriteAllText(_bucket + "/in/a.csv", "one;");
            // Passing true appends, so the object's content becomes "one;two", as read back at the
            // end.
            using (var writer = _fs.StreamWriter.CreateStreamWriter(_bucket + "/in/a.csv", true)) writer.Write("two");
            _fs.File.WriteAllText(_bucket + "/in/sub/b.csv", "b");

            Assert.Equal(new[] { _bucket + "/in/a.csv" }, _fs.Directory.GetFiles(_bucket + "/in", "*.csv"));
            Assert.Equal(2, _fs.Directory.GetFiles(_bucket + "/in", "*", System.IO.SearchOption.AllDirectories).Length);
            // Names are sorted because the listing order is not part of the contract.
            Assert.Equal(new[] { "empty", "sub" }, _fs.DirectoryInfo.New(_bucket + "/in").GetDirectories().Select(d => d.Name).OrderBy(n => n));
            using var reader = _fs.StreamReader.CreateStreamReader(_bucket + "/in/a.csv");
            Assert.Equal("one;two", reader.ReadToEnd());
        }

        [Fact]
        public void NonRecursiveDeleteOfFullFolderThrowsAndKeepsFiles()
        {
            _fs.File.WriteAllText(_bucket + "/d/x.txt", "x");

            // A non-recursive delete of a folder that holds a file must throw IOException and
            // leave the file in place; only the recursive call removes it.
            Assert.Throws<System.IO.IOException>(() => _fs.Directory.Delete(_bucket + "/d"));
            Assert.True(_fs.File.Exists(_bucket + "/d/x.txt"));
            _fs.Directory.Delete(_bucket + "/d", true);
            Assert.False(_fs.File.Exists(_bucket + "/d/x.txt"));
        }

        [Fact]
        public void MoveIntoItsOwnSubfolderIsRefusedAndKeepsTheFiles()
        {
            _fs.File.WriteAllText(_bucket + "/m/x.txt", "x");

            // Moving m into m/sub would place the source inside itself, so the call must throw
            // before anything is copied or deleted, which the read-back checks.
            Assert.Throws<System.IO.IOException>(() => _fs.Directory.Move(_bucket + "/m", _bucket + "/m/sub"));
            Assert.Equal("x", _fs.File.ReadAllText(_bucket + "/m/x.txt"));
        }

        [Fact]
        public void FailedUploadReachesTheWriter()
        {
            // The "missing" prefix names a bucket that was never created, so the upload fails and
            // the S3 exception must surface from WriteAllText.
            Assert.ThrowsAny<AmazonS3Exception>(() => _fs.File.WriteAllText("missing" + _bucket + "/a.txt", "a"));
        }

        [Fact]
        public void ReadAllLinesKeepsBlankLines()
        {
            _fs.File.WriteAllText(_bucket + "/lines.txt", "a\r\n\r\nb");

            // Splitting on CRLF gives "a", "", "b": the empty line between the two breaks must
            // remain in the result.
            Assert.Equal(new[] { "a", "", "b" }, _fs.File.ReadAllLines(_bucket + "/lines.txt"));
        }

        [Fact]
        public void OpenForReadWriteKeepsTheContent()
        {
            _fs.File.WriteAllText(_bucket + "/rw.txt", "abc");
            // One stream reads and writes at a shared position. After 'a' is read the position is
            // 1, so the written 'X' replaces 'b', giving "aXc" once the stream is disposed.
            using (var stream = _fs.File.Open(_bucket + "/rw.txt", System.IO.FileMode.Open))
            {
                Assert.Equal('a', stream.ReadByte());
                stream.WriteByte((byte)'X');
            }

            Assert.Equal("aXc", _fs.File.ReadAllText(_bucket + "/rw.txt"));
        }

        [Fact]
        public void WatcherRaisesCreatedFromBucketNotifications()
        {
            // Wires bucket events to an SQS queue on the same server: creates a queue named after
            // the bucket, reads its ARN, and asks S3 to send every ObjectCreated event there.
            var sqs = AwsSqsClientBuilder.Build(_options);
            string queueUrl = sqs.CreateQueueAsync(_bucket).GetAwaiter().GetResult().QueueUrl;
            string queueArn = sqs.GetQueueAttributesAsync(queueUrl, new List<string> { "QueueArn" }).GetAwaiter().GetResult().QueueARN;
            AwsS3ClientBuilder.Build(_options).PutBucketNotificationAsync(new PutBucketNotificationRequest
            {
                BucketName = _bucket,
                QueueConfigurations = new List<QueueConfiguration>
                {
                    new QueueConfiguration { Queue = queueArn, Events = new List<EventType> { EventType.ObjectCreatedAll } }
                }
            }).GetAwaiter().GetResult();
            // The shared options are changed and a second file system is built from them, so only
            // this instance polls the queue, once a second.
            _options.Notifications = new CloudWatchNotificationSettings { Enabled = true, QueueUrl = queueUrl, PollIntervalSeconds = 1 };
            var fs = new AwsFileSystem(_options);

            using var created = new ManualResetEventSlim();
            string name = null;
            // The filter is *.csv under in, so skip.txt must not raise Created. The name reported
            // is relative to the bucket, with its space kept as written.
            using var watcher = fs.FileSystemWatcher.New(_bucket + "/in", "*.csv");
            watcher.Created += (s, e) => { name = e.Name; created.Set(); };
            watcher.EnableRaisingEvents = true;
            fs.File.WriteAllText(_bucket + "/in/skip.txt", "x");
            fs.File.WriteAllText(_bucket + "/in/new file.csv", "x");

            // Waits up to 20 seconds, which covers several one-second polls.
            Assert.True(created.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal("in/new file.csv", name);
        }

        [Fact]
        public void StoredConfigurationRefusesAccessKeys()
        {
            // Stored JSON in accessKeys mode must be refused with ArgumentException. rolesAnywhere
            // with a PFX path is accepted, and the duration, given as a string, is parsed to the
            // int 900.
            Assert.Throws<ArgumentException>(() => AwsS3OptionsFactory.FromConfigJson(
                "{\"authMode\":\"accessKeys\",\"accessKey\":\"a\",\"secretKey\":\"b\",\"bucket\":\"x\"}"));
            var options = AwsS3OptionsFactory.FromConfigJson(
                "{\"authMode\":\"rolesAnywhere\",\"region\":\"eu-west-2\",\"pfxPath\":\"/c.pfx\",\"thumbprint\":\"AB\",\"durationSeconds\":\"900\"}");
            Assert.Equal(AwsAuthMode.RolesAnywhere, options.AuthMode);
            Assert.Equal(CertSourceKind.PfxFile, options.Certificate.Kind);
            Assert.Equal(900, options.DurationSeconds);
        }
    }
}
