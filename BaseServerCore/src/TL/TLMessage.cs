using System.IO;

namespace BaseServer.Core.TL
{
	/// <summary>
	/// Présente un message TL avec l'entête et le message sérialisé
	/// </summary>
	internal class TLMessage
	{
		/// <summary>
		/// Message serializé
		/// </summary>
		public byte[] MsgData;

		/// <summary>
		/// Cronstructeur
		/// </summary>
		private TLMessage()
		{
		}

		/// <summary>
		/// Entete du message
		/// </summary>
		public TLCommandHeader Header { get; protected set; }

		/// <summary>
		/// Lit la structure TLMessage depuis un flux de stockage
		/// </summary>
		/// <param name="ms"></param>
		/// <returns></returns>
		public static TLMessage ReadMessage(MemoryStream ms)
		{
			TLMessage result = null;

			ms.Seek(0, SeekOrigin.Begin);
			if (ms.Length >= sizeof (long))
			{
				var reader = new BinaryReader(ms);

				var header = new TLCommandHeader(reader.ReadUInt64());
				if (header.MsgLength <= ms.Length)
				{
					result = new TLMessage {Header = header, MsgData = reader.ReadBytes(header.MsgLength - sizeof (long))};
				}
			}
			return result;
		}
	}
}
