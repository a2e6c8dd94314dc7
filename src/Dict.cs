/*
 * Stores a word list as a trie: each node holds parallel heads and tails arrays, one letter string
 * and one child per branch, and a flag for a word ending there. Trees are built by the chain
 * constructor or Insert, written depth-first by Export, and read back by Load, which also numbers
 * each node's depth from 0 at the root. Depth drives exist and the split between words of at most
 * Dict.small letters and longer ones. Count and SmallCount cache per-node totals, and the random
 * and indexed pickers use them to walk down, collecting letters leaf first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

[Serializable]
public class Dict
{
	public Dict()
	{
		this.MakeEmpty();
	}

	public Dict(string c, Dict d)
	{
		this.MakeList(c, d);
	}

	/// <summary>
	/// Builds a single-branch chain from w[i] onward; with w = {"c","a","t"} and i = 0 it yields c,
	/// a, t, then an empty node marked as the end of a word.
	/// </summary>
	public Dict(string[] w, int i)
	{
		if (i >= w.Length)
		{
			this.MakeEmpty();
			this.eow = true;
			return;
		}
		Dict d = new Dict(w, i + 1);
		this.MakeList(w[i], d);
	}

	public void MakeEmpty()
	{
		this.eow = false;
		this.heads = new string[0];
		this.tails = new Dict[0];
	}

	public void MakeList(string c, Dict d)
	{
		this.eow = false;
		this.heads = new string[]
		{
			c
		};
		this.tails = new Dict[]
		{
			d
		};
	}

	/// <summary>
	/// Compares word[depth] with each normalized head and recurses into matching children, so depth
	/// must already be set by Load or SetDepth; the word is found when its length reaches a node
	/// marked as a word end.
	/// </summary>
	public bool exist(string word)
	{
		if (this.depth >= word.Length)
		{
			return this.eow;
		}
		string value = string.Empty + word[this.depth];
		for (int i = 0; i < this.heads.Length; i++)
		{
			if (Loader.Normalize(this.heads[i]) == value && this.tails[i].exist(word))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches heads exactly, without normalizing, and returns null when no branch fits.
	/// </summary>
	public Dict GoDown(string c)
	{
		for (int i = 0; i < this.heads.Length; i++)
		{
			if (this.heads[i] == c)
			{
				return this.tails[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Each letter reuses an existing branch or appends one and fills the null tail that Add
	/// leaves; an empty array marks this node itself as a word end.
	/// </summary>
	public void Insert(string[] word)
	{
		Dict node = this;
		foreach (string letter in word)
		{
			int index = node.Add(letter);
			Dict child = node.tails[index];
			if (child == null)
			{
				child = (node.tails[index] = new Dict());
			}
			node = child;
		}
		node.eow = true;
	}

	public int FindIndex(string c)
	{
		int index = 0;
		foreach (string head in this.heads)
		{
			if (head == c)
			{
				return index;
			}
			index++;
		}
		return -1;
	}

	/// <summary>
	/// Appending copies both arrays into ones a slot longer, so heads keep insertion order; the new
	/// tail stays null until the caller sets it.
	/// </summary>
	public int Add(string c)
	{
		int length = this.heads.Length;
		int index = this.FindIndex(c);
		if (index >= 0 && index < length)
		{
			return index;
		}
		int newLength = length + 1;
		string[] newHeads = new string[newLength];
		Dict[] newTails = new Dict[newLength];
		for (int i = 0; i < length; i++)
		{
			newHeads[i] = this.heads[i];
			newTails[i] = this.tails[i];
		}
		newHeads[length] = c;
		newTails[length] = null;
		this.heads = newHeads;
		this.tails = newTails;
		return length;
	}

	/// <summary>
	/// Per node: a flag byte (0 when a word ends here, 1 otherwise), a head-count byte, each head
	/// as a length byte plus its UTF-8 bytes, then every child in head order. Counts and byte
	/// lengths must fit in 0..255 to round-trip.
	/// </summary>
	public void Export(Stream s)
	{
		s.WriteByte((byte)((!this.eow) ? 1 : 0));
		int length = this.heads.Length;
		s.WriteByte((byte)length);
		UTF8Encoding utf8Encoding = new UTF8Encoding();
		for (int i = 0; i < length; i++)
		{
			byte[] bytes = utf8Encoding.GetBytes(this.heads[i]);
			s.WriteByte((byte)bytes.Length);
			foreach (byte value in bytes)
			{
				s.WriteByte(value);
			}
		}
		for (int j = 0; j < length; j++)
		{
			this.tails[j].Export(s);
		}
	}

	/// <summary>
	/// Setting depths here is what lets exist and the size counts work on a loaded tree.
	/// </summary>
	public static Dict Load(Stream s)
	{
		Dict dict = Dict.UnsafeLoad(s);
		dict.SetDepth(0);
		return dict;
	}

	private static Dict UnsafeLoad(Stream s)
	{
		Dict dict = new Dict();
		dict.eow = (s.ReadByte() == 0);
		int length = s.ReadByte();
		dict.heads = new string[length];
		dict.tails = new Dict[length];
		UTF8Encoding utf8Encoding = new UTF8Encoding();
		for (int i = 0; i < length; i++)
		{
			int byteCount = s.ReadByte();
			byte[] bytes = new byte[byteCount];
			for (int j = 0; j < byteCount; j++)
			{
				bytes[j] = (byte)s.ReadByte();
			}
			dict.heads[i] = utf8Encoding.GetString(bytes, 0, bytes.Length);
		}
		for (int k = 0; k < length; k++)
		{
			dict.tails[k] = Dict.UnsafeLoad(s);
		}
		return dict;
	}

	/// <summary>
	/// Order-sensitive: the same words inserted in a different order give different head arrays and
	/// compare unequal.
	/// </summary>
	public bool Equals(Dict that)
	{
		if (this.eow != that.eow)
		{
			return false;
		}
		int length = this.heads.Length;
		if (length != that.heads.Length)
		{
			return false;
		}
		for (int i = 0; i < length; i++)
		{
			if (this.heads[i] != that.heads[i])
			{
				return false;
			}
		}
		for (int j = 0; j < length; j++)
		{
			if (!this.tails[j].Equals(that.tails[j]))
			{
				return false;
			}
		}
		return true;
	}

	public void SetDepth(int d)
	{
		this.depth = d;
		foreach (Dict child in this.tails)
		{
			child.SetDepth(d + 1);
		}
	}

	/// <summary>
	/// Counts the words ending in this subtree, this node included, and stores the total in count
	/// so later calls return it directly.
	/// </summary>
	public int Count()
	{
		if (this.count >= 0)
		{
			return this.count;
		}
		this.count = 0;
		if (this.eow)
		{
			this.count++;
		}
		foreach (Dict child in this.tails)
		{
			this.count += child.Count();
		}
		return this.count;
	}

	/// <summary>
	/// Counts words of at most Dict.small letters, because depth equals the letters from the root:
	/// a 6-letter word ends at depth 6 and counts, while a 7-letter word does not.
	/// </summary>
	public int SmallCount()
	{
		if (this.small_count >= 0)
		{
			return this.small_count;
		}
		this.small_count = 0;
		if (this.depth > Dict.small)
		{
			return this.small_count;
		}
		if (this.eow)
		{
			this.small_count++;
		}
		if (this.depth >= Dict.small)
		{
			return this.small_count;
		}
		foreach (Dict child in this.tails)
		{
			this.small_count += child.SmallCount();
		}
		return this.small_count;
	}

	public int BigCount()
	{
		return this.Count() - this.SmallCount();
	}

	/// <summary>
	/// Follows the same rule as SmallCount, with size in place of Dict.small, but computes the
	/// total again on every call.
	/// </summary>
	public int sizeCount(int size)
	{
		int result = 0;
		if (this.depth > size)
		{
			return result;
		}
		if (this.eow)
		{
			result++;
		}
		if (this.depth >= size)
		{
			return result;
		}
		foreach (Dict child in this.tails)
		{
			result += child.sizeCount(size);
		}
		return result;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so with Count()=5 the selection is 0..4 and
	/// every word can be drawn. The letters come back leaf first, in reverse order.
	/// </summary>
	public List<string> RandomWord()
	{
		// Each level draws afresh and picks child i with chance tails[i].Count() / Count(), so
		// every word in the subtree stays equally likely.
		int selection = UnityEngine.Random.Range(0, this.Count());
		int length = this.heads.Length;
		if (length == 0)
		{
			return new List<string>();
		}
		if (this.eow && selection == 0)
		{
			return new List<string>();
		}
		if (this.eow)
		{
			selection--;
		}
		for (int i = 0; i < length; i++)
		{
			selection -= this.tails[i].Count();
			if (selection < 0)
			{
				string head = this.heads[i];
				List<string> word = this.tails[i].RandomWord();
				word.Add(head);
				return word;
			}
		}
		throw new SystemException("selection = " + selection + " & count = " + this.count);
	}

	public List<string> RandomSmallWord()
	{
		int total = this.SmallCount();
		int selection = UnityEngine.Random.Range(0, total);
		int length = this.heads.Length;
		// When the only small word below is the one ending here, it is returned without walking
		// the children.
		if (total == 1 && this.eow)
		{
			return new List<string>();
		}
		if (this.eow && selection == 0)
		{
			return new List<string>();
		}
		if (this.eow)
		{
			selection--;
		}
		for (int i = 0; i < length; i++)
		{
			selection -= this.tails[i].SmallCount();
			if (selection < 0)
			{
				string head = this.heads[i];
				List<string> word = this.tails[i].RandomSmallWord();
				word.Add(head);
				return word;
			}
		}
		throw new SystemException("selection = " + selection + " & count = " + this.count);
	}

	public List<string> RandomBigWord()
	{
		int selection = UnityEngine.Random.Range(0, this.BigCount());
		int length = this.heads.Length;
		if (length == 0)
		{
			return new List<string>();
		}
		// A word ending here counts as big only past Dict.small letters, which matches BigCount
		// subtracting the small ones.
		if (this.eow && this.depth > Dict.small)
		{
			if (selection == 0)
			{
				return new List<string>();
			}
			selection--;
		}
		for (int i = 0; i < length; i++)
		{
			selection -= this.tails[i].BigCount();
			if (selection < 0)
			{
				string head = this.heads[i];
				List<string> word = this.tails[i].RandomBigWord();
				word.Add(head);
				return word;
			}
		}
		throw new SystemException("selection = " + selection + " & count = " + this.count);
	}

	/// <summary>
	/// Deterministic form of RandomWord: index 0 is the word ending here, then the children's words
	/// in head order. With heads a (Count 2) and b (Count 3) and no word here, index 3 skips a,
	/// leaves 1, and descends into b with index 1.
	/// </summary>
	public List<string> GetWord(int index, bool debug = false)
	{
		int selection = index;
		int length = this.heads.Length;
		if (length == 0)
		{
			return new List<string>();
		}
		if (this.eow && selection == 0)
		{
			return new List<string>();
		}
		if (this.eow)
		{
			selection--;
		}
		for (int i = 0; i < length; i++)
		{
			int remaining = selection - this.tails[i].Count();
			if (remaining < 0)
			{
				string head = this.heads[i];
				List<string> word = this.tails[i].GetWord(selection, debug);
				word.Add(head);
				return word;
			}
			selection = remaining;
		}
		throw new SystemException("selection = " + selection + " & count = " + this.count);
	}

	public bool eow;

	public string[] heads;

	public Dict[] tails;

	private int depth = -1;

	/// <summary>
	/// -1 here and in small_count means the total is not computed yet; depth stays -1 until
	/// SetDepth runs.
	/// </summary>
	private int count = -1;

	private int small_count = -1;

	/// <summary>
	/// Letter limit for small words; small_count values already cached are not recomputed if it
	/// changes.
	/// </summary>
	public static int small = 6;
}
