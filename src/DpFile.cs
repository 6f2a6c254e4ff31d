/*
 * Saves and restores the public instance fields of one object in a binary file. ClassAnalyzer must
 * run first to set the path, the target and the field list, and Save and Load both walk that list.
 * Each field is written as its name, a byte count and its value bytes. Because of this, Load can
 * skip names the class no longer has and leave missing fields unchanged. It then calls the
 * extension callback when fewer fields were found than the class declares.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// クラスの public フィールドをファイルに保存/読み込みする.
/// ClassAnalyzer で保存先と対象を決め、Save / Load で読み書きする.
/// ファイルは BinaryWriter で、フィールド数の後にフィールドごとに名前と値のバイト列(長さ付き)を並べる.
/// 値は int/long/float/bool/byte/string とその 1 次元配列(長さの後に要素).
/// 読み込み時、ファイルに無いフィールドは今の値のまま、クラスに無い名前は読み飛ばす.
/// </summary>
public class DpFile : MonoBehaviour
{
	private string path = string.Empty;
	private object target = null;
	private FieldInfo[] fields = new FieldInfo[0];

	private GameObject extensionObj = null;
	private string extensionMethod = string.Empty;

	/// <summary>
	/// 読み込んだファイルに対象クラスのフィールドが足りないとき(クラスが拡張された後の初回)に呼ぶ関数.
	/// </summary>
	public void SetExtensionMethod(GameObject obj, string method)
	{
		extensionObj = obj;
		extensionMethod = method;
	}

	/// <summary>
	/// 保存先 filePath と、保存する対象 obj(の public フィールド)を決める.
	/// </summary>
	public void ClassAnalyzer(string filePath, object obj)
	{
		path = filePath;
		target = obj;
		// Only public instance fields are taken, so private fields, static fields and properties
		// are never saved; this array's order is the order written to the file.
		fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
	}

	/// <summary>
	/// ファイルから対象へ読み込む. ファイルが無い・壊れているときは false.
	/// </summary>
	public bool Load()
	{
		if (target == null || !File.Exists(path))
		{
			return false;
		}

		Dictionary<string, FieldInfo> table = new Dictionary<string, FieldInfo>();
		foreach (FieldInfo field in fields)
		{
			// Lookup by name lets the file's field order differ from the class's order.
			table[field.Name] = field;
		}

		int found = 0;
		try
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string name = reader.ReadString();
					// Each record's value is read into its own buffer first, so the bytes of an
					// unknown field are skipped whole without knowing their type.
					byte[] data = reader.ReadBytes(reader.ReadInt32());
					FieldInfo field;
					if (!table.TryGetValue(name, out field))
					{
						continue;
					}
					using (BinaryReader value = new BinaryReader(new MemoryStream(data)))
					{
						SetField(field, ReadValue(value, field.FieldType));
					}
					// Counts only names that matched. For example, a file saved before two fields
					// were added to a class of five gives found 3, which later fires the extension
					// callback.
					found++;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("DpFile.Load " + path + " : " + e.Message);
			// A cut-off file or an unsupported field type ends the load here, and fields set
			// before the failure keep their new values.
			return false;
		}

		if (found < fields.Length && extensionObj != null && !string.IsNullOrEmpty(extensionMethod))
		{
			extensionObj.SendMessage(extensionMethod, SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	/// <summary>
	/// 対象をファイルへ保存する. 書けなければ false.
	/// </summary>
	public bool Save()
	{
		if (target == null)
		{
			return false;
		}
		try
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write(fields.Length);
				foreach (FieldInfo field in fields)
				{
					MemoryStream stream = new MemoryStream();
					using (BinaryWriter value = new BinaryWriter(stream))
					{
						WriteValue(value, field.FieldType, field.GetValue(target));
					}
					// ToArray still works after disposing the writer closes the stream, which is
					// why each value is encoded into its own stream before its length is known.
					byte[] data = stream.ToArray();
					writer.Write(field.Name);
					writer.Write(data.Length);
					writer.Write(data);
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("DpFile.Save " + path + " : " + e.Message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// 配列は今の配列へ入るだけ写す(宣言した長さを保つ). null なら読んだ配列をそのまま使う.
	/// </summary>
	private void SetField(FieldInfo field, object value)
	{
		Array now = field.GetValue(target) as Array;
		Array read = value as Array;
		if (now != null && read != null)
		{
			// With an existing array of length 5 and a read array of 3, only the first 3 elements
			// are overwritten and the last 2 keep their values.
			Array.Copy(read, now, Math.Min(read.Length, now.Length));
			return;
		}
		field.SetValue(target, value);
	}

	private static void WriteValue(BinaryWriter writer, Type type, object value)
	{
		if (type.IsArray)
		{
			Array array = value as Array;
			if (array == null)
			{
				// A length of -1 marks a null array, and ReadValue returns null for any negative
				// length.
				writer.Write(-1);
				return;
			}
			writer.Write(array.Length);
			foreach (object element in array)
			{
				WriteValue(writer, type.GetElementType(), element);
			}
		}
		else if (type == typeof(int)) { writer.Write((int)value); }
		else if (type == typeof(long)) { writer.Write((long)value); }
		else if (type == typeof(float)) { writer.Write((float)value); }
		else if (type == typeof(bool)) { writer.Write((bool)value); }
		else if (type == typeof(byte)) { writer.Write((byte)value); }
		else if (type == typeof(string)) { writer.Write(value == null ? string.Empty : (string)value); }
		else
		{
			throw new NotSupportedException(type.Name);
		}
	}

	private static object ReadValue(BinaryReader reader, Type type)
	{
		if (type.IsArray)
		{
			int length = reader.ReadInt32();
			if (length < 0)
			{
				return null;
			}
			Type elementType = type.GetElementType();
			Array array = Array.CreateInstance(elementType, length);
			for (int i = 0; i < length; i++)
			{
				array.SetValue(ReadValue(reader, elementType), i);
			}
			return array;
		}
		if (type == typeof(int)) { return reader.ReadInt32(); }
		if (type == typeof(long)) { return reader.ReadInt64(); }
		if (type == typeof(float)) { return reader.ReadSingle(); }
		if (type == typeof(bool)) { return reader.ReadBoolean(); }
		if (type == typeof(byte)) { return reader.ReadByte(); }
		if (type == typeof(string)) { return reader.ReadString(); }
		throw new NotSupportedException(type.Name);
	}
}
