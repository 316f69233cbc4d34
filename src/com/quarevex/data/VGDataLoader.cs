/*
 * Loads a whole file into a Pack and reports the outcome through events. A path that exists on
 * disk is read directly; otherwise the name is rebuilt under the streaming assets folder and
 * fetched with a WWW request that load waits on. COMPLETE is dispatched on success and FAILED on a
 * request error. Both are dispatched synchronously inside load, so listeners must be added before
 * calling it, and data is read afterwards.
 */
using System;
using System.IO;

using com.galmetia.utils.serialization;
using com.quarevex;
using com.quarevex.events ;

using UnityEngine;

namespace com.quarevex.data
{
	public class VGDataLoader : VGEventDispatcher
	{
		private Pack _data;
		private byte[] _bytes;
		protected string _fileName = "";

		public VGDataLoader()
		{
		}
		
		public virtual void load(string fileName) {
			if (File.Exists(fileName)) {
				byte[] dataFromFile = File.ReadAllBytes(fileName);
				_data = new Pack(dataFromFile.Length);
				_data.setBytes(dataFromFile);
				dispatchEvent(new VGEvent(VGEvent.COMPLETE));
			} else {
				string finalPath = "";
				// Drops everything up to and including the first slash, so "data/levels/a.bin"
				// becomes "/levels/a.bin"; with no slash IndexOf gives -1 and the whole name is
				// kept.
				string dataRelative = "/" + fileName.Substring(fileName.IndexOf("/") + 1);

				finalPath = Application.streamingAssetsPath + $"{dataRelative}";
				if (!finalPath.Contains("file://")) {
					finalPath = $"file://{finalPath}";
				}

				using WWW request = new WWW(finalPath);
				// Spins on the calling thread until the request finishes, so load does not return
				// before the result is known.
				while (!request.isDone) {
					// Wait till file loaded.
				}
				if (!String.IsNullOrEmpty(request.error)) {
					Debug.Log($"Can't read file:{finalPath}");
					dispatchEvent(new VGEvent(VGEvent.FAILED));
					return;
				} else {
					Debug.Log($"File loaded:{finalPath}");
					_data = new Pack (request.bytes);
				}
				

				dispatchEvent(new VGEvent(VGEvent.COMPLETE));
			}
		}
		
		protected virtual void onLoaded(VGEvent e) {}
		
		protected void onIOError(VGEvent e) {}

		public virtual Pack data {
			get {return _data;} 
		}
		
	}
}
