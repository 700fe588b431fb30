using System.IO;

// One message from the server: its command id and its bytes, kept until the main thread handles it.
public class CommandMemoryStream
{
	public short commandID;
	public MemoryStream data;

	public CommandMemoryStream(short commandID_, MemoryStream data_)
	{
		commandID = commandID_;
		data = data_;
	}
}
