/*
 * A ScriptableObject holding one sticker's name, frame textures and playback settings. CopyFrom
 * copies these from another sticker, sets Index to i, and also renames this asset to the sticker
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Agens.Stickers
{
	public class Sticker : ScriptableObject
	{
		public string Name;
		public int Repetitions;
		public int Index;
		public int Fps = 15;
		public bool Sequence;
		public List<Texture2D> Frames;
		
		public void CopyFrom(Sticker sticker, int i)
		{
			this.name = sticker.Name;
			
			this.Name = sticker.Name;
			this.Fps = sticker.Fps;
			this.Repetitions = sticker.Repetitions;
			this.Index = i;
			this.Sequence = sticker.Sequence;
			// This shares the source's list object rather than copying it.
			this.Frames = sticker.Frames;
		}
	}
}
