/*
 * Connect starts a background thread that opens the connection and then reads frames in a loop,
 * handing each command id and body to the callback on that thread. A sender builds a frame with
 * GetWriter, writes the message into it, and passes it to SendWriter, which fills in the length.
 * sendLock keeps sends and Close from overlapping, and a read error or bad frame ends the loop,
 * records error and closes the client.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

// One connection to the game server. A frame is: int32 length of what follows, int16 command id, message bytes (little-endian).
public class SocketClient
{
	readonly TcpClient client = new TcpClient();
	readonly Action<short, MemoryStream> onResponse;
	readonly object sendLock = new object();
	NetworkStream stream;
	volatile bool isConnecting;
	volatile bool isConnected;
	public string error = string.Empty;

	public SocketClient(Action<short, MemoryStream> onResponse_)
	{
		onResponse = onResponse_;
	}

	public bool connecting
	{
		get { return isConnecting; }
	}

	public bool connected
	{
		get { return isConnected; }
	}

	public void Connect(string host, int port)
	{
		isConnecting = true;
		Thread reader = new Thread(() => Run(host, port));
		reader.IsBackground = true;
		reader.Start();
	}

	void Run(string host, int port)
	{
		try
		{
			client.NoDelay = true;
			client.Connect(host, port);
			lock (sendLock)
			{
				stream = client.GetStream();
				isConnected = true;
				isConnecting = false;
			}
			BinaryReader reader = new BinaryReader(stream);
			while (true)
			{
				int length = reader.ReadInt32();
				short commandID = reader.ReadInt16();
				// The length counts the two command id bytes, so a value below 2 cannot describe a
				// frame.
				if (length < 2)
				{
					error = "bad frame length " + length;
					break;
				}
				byte[] body = reader.ReadBytes(length - 2);
				// ReadBytes returns fewer bytes than asked only when the stream ends first.
				if (body.Length < length - 2)
				{
					error = "connection closed";
					break;
				}
				onResponse(commandID, new MemoryStream(body));
			}
		}
		catch (Exception e)
		{
			error = e.Message;
		}
		finally
		{
			Close();
		}
	}

	public BinaryWriter GetWriter(int commandId)
	{
		BinaryWriter writer = new BinaryWriter(new MemoryStream());
		writer.Write(0);
		writer.Write((short)commandId);
		return writer;
	}

	public void SendWriter(BinaryWriter writer)
	{
		writer.Flush();
		MemoryStream buffer = (MemoryStream)writer.BaseStream;
		buffer.Position = 0;
		// The length excludes its own 4 bytes: a 10-byte message gives a 16-byte frame whose
		// length field is 12.
		writer.Write((int)buffer.Length - 4);
		writer.Flush();
		byte[] frame = buffer.ToArray();
		lock (sendLock)
		{
			if (!isConnected)
			{
				return;
			}
			try
			{
				stream.Write(frame, 0, frame.Length);
			}
			catch (Exception e)
			{
				error = e.Message;
				Close();
			}
		}
	}

	public void Close()
	{
		lock (sendLock)
		{
			isConnected = false;
			isConnecting = false;
			client.Close();
		}
	}
}
