using System.IO;
using SharedClasses.Defines;

namespace BaseServer.Core.TL.Helper
{
	/// <summary>
	/// Represente un objet TLDownloadResponse utilisé en local par WCF. Permet l'ajout de nouveau constructeur, ce qui n'est pas possible dans un objet TL natif
	/// et d'utiliser un support différent du stream pour le contenu du fichier
	/// </summary>
	public class LocalTLDownloadResponse : TLDownloadResponse
	{
		private bool disposed = false;
		private Stream content;

		/// <summary>
		/// Résultat d'une erreur de transfert
		/// </summary>
		public LocalTLDownloadResponse(TLAPIResult result) : base(result) { }

		/// <summary>
		/// Pour la dump
		/// </summary>
		/// <param name="result"></param>
		/// <param name="fileName"></param>
		/// <param name="fileSize"></param>
		/// <param name="content"></param>
		public LocalTLDownloadResponse(TLAPIResult result, string fileName, long fileSize, Stream content) : base(result)
		{
			Filename = fileName;
			Filesize = fileSize;
			this.content = content;
		}

		/// <summary>
		/// Obtient le steam associé à l'objet
		/// </summary>
		/// <returns></returns>
		public override Stream GetContent()
		{
			return content;
		}

		/// <summary>
		/// Methode pouvant être surchargée pour disposer les resources spécifiquement de la classe.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (content != null)
					{
						content.Close();
						content.Dispose();
						content = null;
					}
				}
				// Indicates that the instance has been disposed.
				disposed = true;
			}
		}

	}
}
