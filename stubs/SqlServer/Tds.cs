// Part of the SQL Server stand-in: the TDS 7.4 messages and tokens that .NET's SqlClient exchanges with
// SQL Server (packets, pre-login, the tokens of a response, and the values of RPC parameters).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServer
{
    /// <summary>A client message: its packet type, the status of its first packet and its data.</summary>
    class Message
    {
        public byte Type, Status;
        public byte[] Data;

        /// <summary>Reads the packets of one message; null when the client has gone.</summary>
        public static Message Read(Stream s)
        {
            var m = new Message();
            var data = new MemoryStream();
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!Fill(s, header)) return null;
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(s, body)) return null;
                if (first) { m.Type = header[0]; m.Status = header[1]; first = false; }
                data.Write(body, 0, body.Length);
                if ((header[1] & 1) != 0) break;
            }
            m.Data = data.ToArray();
            return m;
        }

        static bool Fill(Stream s, byte[] buffer)
        {
            for (int n = 0, r; n < buffer.Length; n += r)
                if ((r = s.Read(buffer, n, buffer.Length - n)) == 0) return false;
            return true;
        }
    }

    /// <summary>The tokens of one response, sent as packets of type 4.</summary>
    class Tokens
    {
        /// <summary>SQL_Latin1_General_CP1_CI_AS: code page 1252, case-insensitive.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

        readonly MemoryStream _data = new MemoryStream();
        readonly BinaryWriter _w;

        public Tokens() { _w = new BinaryWriter(_data, Encoding.Unicode); }

        public BinaryWriter W { get { return _w; } }

        public void Send(Stream s, int packetSize)
        {
            var data = _data.ToArray();
            int pos = 0, id = 1;
            do
            {
                int n = Math.Min(packetSize - 8, data.Length - pos);
                var packet = new byte[n + 8];
                packet[0] = 4;
                packet[1] = (byte)(pos + n == data.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = (byte)id++;
                Array.Copy(data, pos, packet, 8, n);
                s.Write(packet, 0, packet.Length);
                pos += n;
            } while (pos < data.Length);
        }

        /// <summary>A token with a 2-byte length before its body.</summary>
        void Sized(byte token, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            body(new BinaryWriter(ms, Encoding.Unicode));
            _w.Write(token);
            _w.Write((ushort)ms.Length);
            _w.Write(ms.ToArray());
        }

        public static void BVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        public void EndOfStatement(byte token, ushort status, ushort command, long count)
        {
            _w.Write(token);
            _w.Write(status);
            _w.Write(command);
            _w.Write(count);
        }

        public void Error(int number, byte severity, string message)
        {
            // The state byte and the trailing line number are always 1, and the procedure name is
            // always empty in this stub, whereas SQL Server sends the state, procedure and line of
            // the actual error.
            Sized(0xAA, w =>
            {
                w.Write(number);
                w.Write((byte)1);
                w.Write(severity);
                w.Write((ushort)message.Length);
                w.Write(Encoding.Unicode.GetBytes(message));
                BVarChar(w, Environment.MachineName);
                BVarChar(w, "");
                w.Write(1);
            });
        }

        /// <summary>ENVCHANGE: 1 database, 4 packet size (names as text), 7 collation (bytes).</summary>
        public void EnvChange(byte type, string value, string old)
        {
            Sized(0xE3, w =>
            {
                w.Write(type);
                BVarChar(w, value);
                BVarChar(w, old);
            });
        }

        public void EnvChangeCollation()
        {
            Sized(0xE3, w =>
            {
                w.Write((byte)7);
                w.Write((byte)Collation.Length);
                w.Write(Collation);
                w.Write((byte)0);
            });
        }

        public void LoginAck()
        {
            // LOGINACK always carries the same fixed interface and version bytes here, whereas SQL
            // Server reports its own TDS level and build.
            Sized(0xAD, w =>
            {
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0, 0, 4 });
                BVarChar(w, "Microsoft SQL Server");
                w.Write(new byte[] { 14, 0, 0x0C, 0x1C });
            });
        }

        /// <summary>
        /// A result set: its columns with the kind of each ('i' int, 'I' bigint, 'b' bit, 'f' float,
        /// 'd' datetime, 's' nvarchar(max), 'x' varbinary(max)) and its rows.
        /// </summary>
        public void Rows(IList<string> names, string kinds, List<object[]> rows)
        {
            _w.Write((byte)0x81);
            _w.Write((ushort)names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                // Every column gets user type 0 and the nullable flag in this stub whatever its
                // data, whereas SQL Server describes each column's real nullability.
                _w.Write(0);
                _w.Write((ushort)1);
                char k = kinds[i];
                _w.Write(k == 'i' || k == 'I' ? (byte)0x26 : k == 'b' ? (byte)0x68 : k == 'f' ? (byte)0x6D : k == 'd' ? (byte)0x6F : k == 's' ? (byte)0xE7 : (byte)0xA5);
                if (k == 's' || k == 'x') _w.Write((ushort)0xFFFF);
                else _w.Write(k == 'i' ? (byte)4 : k == 'b' ? (byte)1 : (byte)8);
                if (k == 's') _w.Write(Collation);
                BVarChar(_w, names[i]);
            }
            foreach (var row in rows)
            {
                _w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) Value(kinds[i], row[i]);
            }
        }

        void Value(char k, object v)
        {
            if (k == 's' || k == 'x')
            {
                if (v == null) { _w.Write(ulong.MaxValue); return; }
                var bytes = v as byte[] ?? (k == 's' ? Encoding.Unicode : Encoding.UTF8).GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                if (k == 's' && v is byte[]) bytes = Encoding.Unicode.GetBytes(Encoding.UTF8.GetString(bytes));
                _w.Write((ulong)bytes.Length);
                if (bytes.Length > 0) { _w.Write(bytes.Length); _w.Write(bytes); }
                _w.Write(0);
                return;
            }
            if (v == null) { _w.Write((byte)0); return; }
            switch (k)
            {
                case 'i': _w.Write((byte)4); _w.Write(Convert.ToInt32(v, CultureInfo.InvariantCulture)); break;
                case 'I': _w.Write((byte)8); _w.Write(Convert.ToInt64(v, CultureInfo.InvariantCulture)); break;
                case 'b': _w.Write((byte)1); _w.Write((byte)(Convert.ToInt64(v, CultureInfo.InvariantCulture) != 0 ? 1 : 0)); break;
                case 'f': _w.Write((byte)8); _w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture)); break;
                default:
                    var d = v as DateTime? ?? DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                    _w.Write((byte)8);
                    _w.Write((d.Date - Epoch).Days);
                    _w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
            }
        }

        /// <summary>Day 0 of the datetime type.</summary>
        public static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        /// <summary>
        /// Reads an RPC parameter's TYPE_INFO and value as a .NET value (null for NULL): the types the add-on's
        /// parameters are sent as (int, bigint, bit, datetime, nvarchar, varchar, varbinary, each also as max).
        /// </summary>
        public static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            if (type == 0x26 || type == 0x68 || type == 0x6F)
            {
                r.ReadByte();
                int n = r.ReadByte();
                if (n == 0) return null;
                var b = r.ReadBytes(n);
                if (type == 0x68) return b[0] != 0;
                if (type == 0x6F) return Epoch.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(BitConverter.ToUInt32(b, 4) * 10.0 / 3);
                return n == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
            }
            // Parameter types other than the few read above throw here, whereas SQL Server also
            // accepts the other TDS data types in an RPC.
            if (type != 0xE7 && type != 0xA7 && type != 0xA5) throw new NotSupportedException("The parameter type 0x" + type.ToString("X2") + " is not supported.");
            bool max = r.ReadUInt16() == 0xFFFF;
            if (type != 0xA5) r.ReadBytes(5);
            byte[] value;
            if (max)
            {
                if (r.ReadUInt64() == ulong.MaxValue) return null;
                var ms = new MemoryStream();
                for (int n; (n = r.ReadInt32()) > 0;) ms.Write(r.ReadBytes(n), 0, n);
                value = ms.ToArray();
            }
            else
            {
                int n = r.ReadUInt16();
                if (n == 0xFFFF) return null;
                value = r.ReadBytes(n);
            }
            return type == 0xA5 ? value : (object)(type == 0xE7 ? Encoding.Unicode : Ansi).GetString(value);
        }
    }
}
