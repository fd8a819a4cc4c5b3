/*
 * Runs SMTP, POP3 and IMAP listeners on loopback ports that the system picks. Each protocol
 * accepts clients on its own background thread and serves every connection on another. All three
 * share one inbox list, locked on itself. SMTP appends messages with rising UIDs, POP3 works on a
 * snapshot taken at login and removes DELE-marked messages at QUIT, and IMAP reads and edits the
 * list directly. Text goes through Latin-1 with CRLF line ends, so message bytes pass unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MimeKit;

namespace Mail.Tests
{
    /// <summary>
    /// A small mail server on 127.0.0.1: SMTP delivers every message into one INBOX, which POP3 and
    /// IMAP serve back (IMAP also lists an empty Trash). It speaks the parts of each protocol that
    /// MailKit's clients use, and logs in one user.
    /// </summary>
    public sealed class MailServer : IDisposable
    {
        /// <summary>
        /// This is the only account, and POP3 PASS and IMAP LOGIN both compare against these values
        /// exactly.
        /// </summary>
        public const string USER = "reader";
        public const string PASSWORD = "secret";

        /// <summary>
        /// Latin-1 maps each byte to one char and back, so message bytes survive the string round
        /// trip in DATA, RETR and FETCH.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.Latin1;
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private readonly List<Message> _inbox = new List<Message>();
        /// <summary>
        /// The next UID to assign starts at 1 and is only incremented by Deliver. SELECT also
        /// reports it as UIDNEXT for INBOX.
        /// </summary>
        private uint _nextUid = 1;

        private sealed class Message
        {
            public uint Uid;
            public byte[] Data;
            public MimeMessage Mime;
            /// <summary>
            /// The local time of delivery, whose date SEARCH SINCE compares.
            /// </summary>
            public DateTime Received;
            public bool Seen;
            /// <summary>
            /// Set by IMAP STORE or POP3 DELE. A marked message is removed at POP3 QUIT or IMAP
            /// EXPUNGE.
            /// </summary>
            public bool Deleted;
        }

        public MailServer()
        {
            // Listen binds port 0, so the system chooses a free port for each protocol and Listen
            // returns it.
            SmtpPort = Listen(Smtp);
            Pop3Port = Listen(Pop3);
            ImapPort = Listen(Imap);
        }

        public int SmtpPort { get; }
        public int Pop3Port { get; }
        public int ImapPort { get; }

        public bool IsSeen(string subject)
        {
            // Single throws unless exactly one message has this subject.
            lock (_inbox) return _inbox.Single(m => m.Mime.Subject == subject).Seen;
        }

        public void Dispose()
        {
            // Stopping a listener makes its blocked AcceptTcpClient throw, which ends that accept
            // loop. Session threads are background threads and do not keep the process alive.
            _listeners.ForEach(listener => listener.Stop());
        }

        private int Listen(Action<StreamReader, StreamWriter> session)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _listeners.Add(listener);
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    // An accept failure, such as one after Stop, ends this listener's loop.
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    new Thread(() =>
                    {
                        using (client)
                        using (var stream = client.GetStream())
                        {
                            var writer = new StreamWriter(stream, Latin1) { NewLine = "\r\n", AutoFlush = true };
                            // Any exception, such as a dropped connection or malformed input, ends
                            // only this session, and the client is then disposed.
                            try { session(new StreamReader(stream, Latin1), writer); }
                            catch (Exception) { }
                        }
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void Smtp(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("220 localhost ESMTP");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only the first word decides the reply. MAIL and RCPT arguments are ignored, so
                // every sender and recipient is accepted.
                string verb = line.Split(' ')[0].ToUpperInvariant();
                if (verb == "DATA")
                {
                    writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                    var data = new StringBuilder();
                    // Lines are read up to the lone dot, and one leading dot is removed from
                    // stuffed lines; for example "..x" is stored as ".x". Each line is rejoined
                    // with CRLF.
                    while ((line = reader.ReadLine()) != ".")
                        data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                    Deliver(Latin1.GetBytes(data.ToString()));
                    writer.WriteLine("250 Queued");
                }
                else if (verb == "QUIT")
                {
                    writer.WriteLine("221 Bye");
                    return;
                }
                else if (verb == "EHLO" || verb == "HELO" || verb == "MAIL" || verb == "RCPT" || verb == "RSET" || verb == "NOOP")
                    writer.WriteLine("250 OK");
                else
                    writer.WriteLine("502 Command not implemented");
            }
        }

        private void Deliver(byte[] data)
        {
            lock (_inbox)
                _inbox.Add(new Message { Uid = _nextUid++, Data = data, Mime = MimeMessage.Load(new MemoryStream(data)), Received = DateTime.Now });
        }

        /// <summary>Messages are numbered at login; DELE takes effect at QUIT.</summary>
        private void Pop3(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("+OK POP3 ready");
            string user = null;
            List<Message> session = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] args = line.Split(' ');
                string verb = args[0].ToUpperInvariant();
                // POP3 numbers start at 1 and index the login snapshot, so "2" maps to session[1].
                Message Numbered() => session[int.Parse(args[1]) - 1];
                if (verb == "CAPA")
                    MultiLine(writer, new[] { "USER", "UIDL", "TOP" });
                else if (verb == "USER")
                {
                    user = args[1];
                    writer.WriteLine("+OK");
                }
                else if (verb == "PASS")
                {
                    // A failed PASS leaves session null, so later commands still get "-ERR Log in
                    // first".
                    if (user != USER || args[1] != PASSWORD)
                    {
                        writer.WriteLine("-ERR Invalid login");
                        continue;
                    }
                    // The snapshot holds the messages not marked deleted. Mail delivered after
                    // login is not seen in this session, and numbering stays fixed until QUIT.
                    lock (_inbox) session = _inbox.Where(m => !m.Deleted).ToList();
                    writer.WriteLine("+OK Logged in");
                }
                else if (verb == "QUIT")
                {
                    // This runs even without a login. It removes every message marked deleted,
                    // including messages marked through IMAP STORE.
                    lock (_inbox) _inbox.RemoveAll(m => m.Deleted);
                    writer.WriteLine("+OK Bye");
                    return;
                }
                else if (session == null)
                    writer.WriteLine("-ERR Log in first");
                else if (verb == "STAT")
                    writer.WriteLine("+OK " + session.Count + " " + session.Sum(m => m.Data.Length));
                else if (verb == "UIDL")
                    MultiLine(writer, session.Select((m, i) => (i + 1) + " " + m.Uid));
                else if (verb == "LIST")
                    MultiLine(writer, session.Select((m, i) => (i + 1) + " " + m.Data.Length));
                else if (verb == "RETR" || verb == "TOP")
                {
                    // Arguments after the message number are ignored, so TOP always sends the
                    // headers only, whatever line count the client asks for.
                    var lines = Latin1.GetString(Numbered().Data).Split("\r\n");
                    // TOP n 0: the header block and the blank line after it.
                    MultiLine(writer, verb == "TOP" ? lines.TakeWhile(l => l.Length > 0).Append(string.Empty) : lines);
                }
                else if (verb == "DELE")
                {
                    Numbered().Deleted = true;
                    writer.WriteLine("+OK Marked");
                }
                else if (verb == "NOOP")
                    writer.WriteLine("+OK");
                else
                    writer.WriteLine("-ERR Unknown command");
            }
        }

        private static void MultiLine(StreamWriter writer, IEnumerable<string> lines)
        {
            // The reply starts with +OK, then each line with a leading dot doubled (".x" goes out
            // as "..x"), then the lone dot that ends the listing.
            writer.WriteLine("+OK");
            foreach (var line in lines)
                writer.WriteLine(line.StartsWith(".") ? "." + line : line);
            writer.WriteLine(".");
        }

        private void Imap(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("* OK [CAPABILITY IMAP4rev1] ready");
            bool loggedIn = false;
            List<Message> mailbox = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // An IMAP line is a tag, a command and its arguments. A UID prefix is dropped, so
                // FETCH, STORE and SEARCH address messages by UID either way.
                List<string> args = Tokens(line);
                string tag = args[0];
                if (args[1].Equals("UID", StringComparison.OrdinalIgnoreCase))
                    args.RemoveAt(1);
                string command = args[1].ToUpperInvariant();
                if (command == "LOGOUT")
                {
                    writer.WriteLine("* BYE");
                    writer.WriteLine(tag + " OK LOGOUT completed");
                    return;
                }
                // Each LOGIN recomputes the flag, so a second, wrong login logs the session out.
                if (command == "LOGIN")
                    loggedIn = args[2] == USER && args[3] == PASSWORD;
                // CAPABILITY and NOOP work before login. A failed LOGIN also gets NO here, because
                // the flag is already false.
                if (!loggedIn && command != "CAPABILITY" && command != "NOOP")
                {
                    writer.WriteLine(tag + " NO Not logged in");
                    continue;
                }
                // Every reply that reads or changes the inbox is written while holding the lock,
                // so SMTP delivery waits until that reply is complete.
                lock (_inbox)
                {
                    switch (command)
                    {
                        case "CAPABILITY":
                            writer.WriteLine("* CAPABILITY IMAP4rev1");
                            break;
                        case "LIST":
                            // An empty pattern asks for the hierarchy delimiter, which is answered
                            // with a \Noselect root entry.
                            if (args[3].Length == 0)
                                writer.WriteLine("* LIST (\\Noselect) \"/\" \"\"");
                            // After escaping, * and % both become .*, so % also matches across
                            // levels; for example "IN*" matches only INBOX.
                            foreach (var name in new[] { "INBOX", "Trash" }.Where(n => Regex.IsMatch(n, "^" + Regex.Escape(args[3]).Replace("\\*", ".*").Replace("%", ".*") + "$", RegexOptions.IgnoreCase)))
                                writer.WriteLine("* LIST (" + (name == "Trash" ? "\\Trash " : string.Empty) + "\\HasNoChildren) \"/\" \"" + name + "\"");
                            break;
                        case "SELECT":
                        case "EXAMINE":
                            // Any mailbox other than INBOX, Trash included, selects a new empty
                            // list, so changes made there are not kept.
                            mailbox = args[2].Equals("INBOX", StringComparison.OrdinalIgnoreCase) ? _inbox : new List<Message>();
                            writer.WriteLine("* FLAGS (\\Seen \\Deleted)");
                            writer.WriteLine("* " + mailbox.Count + " EXISTS");
                            writer.WriteLine("* 0 RECENT");
                            writer.WriteLine("* OK [UIDVALIDITY 1] UIDs valid");
                            // UIDNEXT is the real next UID for INBOX and 1 for the empty mailbox.
                            writer.WriteLine("* OK [UIDNEXT " + (mailbox == _inbox ? _nextUid : 1) + "] Predicted next UID");
                            writer.WriteLine(tag + " OK [READ-WRITE] " + command + " completed");
                            // The loop continues here because the tagged reply above already ends
                            // SELECT with READ-WRITE, so the generic OK line is skipped.
                            continue;
                        case "SEARCH":
                            // The keys after the command go to Matches. With no hits, Trim leaves
                            // just "* SEARCH".
                            writer.WriteLine(("* SEARCH " + string.Join(" ", mailbox.Where(m => Matches(m, args.Skip(2).ToList())).Select(m => m.Uid))).Trim());
                            break;
                        case "FETCH":
                            // Messages are chosen by UID, but the FETCH number is the message's
                            // 1-based position in the mailbox. BODY[] is sent as a literal whose
                            // length is the byte count, which Latin-1 keeps equal to the char
                            // count.
                            foreach (var message in mailbox.Where(m => InSet(m.Uid, args[2])))
                            {
                                writer.Write("* " + (mailbox.IndexOf(message) + 1) + " FETCH (UID " + message.Uid + " BODY[] {" + message.Data.Length + "}\r\n");
                                writer.Write(Latin1.GetString(message.Data));
                                writer.WriteLine(")");
                            }
                            break;
                        case "STORE":
                            foreach (var message in mailbox.Where(m => InSet(m.Uid, args[2])))
                            {
                                // A leading "-" (as in -FLAGS) clears the named flags. Otherwise
                                // they are set, and unnamed flags are left as they were.
                                bool set = !args[3].StartsWith("-");
                                string flags = string.Join(" ", args.Skip(4));
                                if (flags.Contains("\\Seen", StringComparison.OrdinalIgnoreCase)) message.Seen = set;
                                if (flags.Contains("\\Deleted", StringComparison.OrdinalIgnoreCase)) message.Deleted = set;
                            }
                            break;
                        case "EXPUNGE":
                            for (int i = 0; i < mailbox.Count; )
                            {
                                if (!mailbox[i].Deleted) { i++; continue; }
                                mailbox.RemoveAt(i);
                                writer.WriteLine("* " + (i + 1) + " EXPUNGE");
                            }
                            break;
                        case "LOGIN":
                        case "NOOP":
                            break;
                        default:
                            // An unknown command gets a tagged BAD and skips the OK line.
                            writer.WriteLine(tag + " BAD Unknown command");
                            continue;
                    }
                }
                writer.WriteLine(tag + " OK " + command + " completed");
            }
        }

        /// <summary>The search keys the readers send: UID sets, FROM, SUBJECT, UNSEEN, SINCE and ALL, all of which must match.</summary>
        private static bool Matches(Message message, List<string> keys)
        {
            // Every key must match. A key that takes an argument consumes the next token through
            // ++i.
            for (int i = 0; i < keys.Count; i++)
            {
                switch (keys[i].ToUpperInvariant())
                {
                    case "UID": if (!InSet(message.Uid, keys[++i])) return false; break;
                    case "FROM": if (!message.Mime.From.ToString().Contains(keys[++i], StringComparison.OrdinalIgnoreCase)) return false; break;
                    case "SUBJECT": if (!message.Mime.Subject.Contains(keys[++i], StringComparison.OrdinalIgnoreCase)) return false; break;
                    case "UNSEEN": if (message.Seen) return false; break;
                    // SINCE compares dates only, so a message received on the named day matches.
                    // The key is parsed as dd-MMM-yyyy in the invariant culture.
                    case "SINCE": if (message.Received.Date < DateTime.ParseExact(keys[++i], "dd-MMM-yyyy", CultureInfo.InvariantCulture)) return false; break;
                    case "ALL": break;
                    // An unlisted key throws, and the catch in Listen then ends the whole IMAP
                    // session.
                    default: throw new NotSupportedException("search key " + keys[i]);
                }
            }
            return true;
        }

        /// <summary>An IMAP sequence set such as <c>2</c>, <c>1:5</c> or <c>3:*</c>, comma separated.</summary>
        private static bool InSet(uint uid, string set)
        {
            return set.Split(',').Any(range =>
            {
                // "*" becomes uint.MaxValue, and Min and Max accept reversed bounds. So "5:2"
                // matches UIDs 2 through 5, and "3:*" matches 3 and above.
                var bounds = range.Split(':').Select(b => b == "*" ? uint.MaxValue : uint.Parse(b)).ToArray();
                return uid >= bounds.Min() && uid <= bounds.Max();
            });
        }

        /// <summary>Atoms and quoted strings of a command line.</summary>
        private static List<string> Tokens(string line)
        {
            var tokens = new List<string>();
            for (int i = 0; i < line.Length; i++)
            {
                // Spaces separate tokens, but a quoted string keeps its spaces and a backslash
                // inside quotes takes the next char literally. An empty quoted string yields an
                // empty token, which LIST relies on.
                if (line[i] == ' ')
                    continue;
                var token = new StringBuilder();
                if (line[i] == '"')
                    for (i++; line[i] != '"'; i++)
                        token.Append(line[i] == '\\' ? line[++i] : line[i]);
                else
                    for (; i < line.Length && line[i] != ' '; i++)
                        token.Append(line[i]);
                tokens.Add(token.ToString());
            }
            return tokens;
        }
    }
}
