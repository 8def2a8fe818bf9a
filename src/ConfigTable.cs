/*
 * Loads a CSV text asset from Resources into a string-keyed table of T entries that subclasses
 * fill from their constructors. LoadCSV skips the first line and maps the second line's headers to
 * public fields of T by reflection. It then builds one T per following line through ParseObj and
 * stores it under its _id. Lookups go through the indexer or GetAll, and GetAll hands out the live
 * dictionary rather than a copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Reflection;
using System;
/// <summary>
/// T needs a parameterless constructor so LoadCSV can create one object per row; M is the concrete
/// table type handed to the Singleton base.
/// </summary>
public class ConfigTable<T, M> : Singleton<M> where T : ConfigEntry, new() where M : Singleton<M>, new()
{

    /// <summary>
    /// 存储数据库
    /// </summary>
    protected Dictionary<string, T> _confCache = new Dictionary<string, T>();


    /// <summary>
    /// 索引器
    /// </summary>
    public T this[string key]
    {
        get
        {
            T t;
            // A missing key leaves t at its default, so the indexer returns null instead of
            // throwing; a null key still throws from the dictionary.
            _confCache.TryGetValue(key, out t);
            return t;
        }
    }

    /// <summary>
    /// 获取数据库
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, T> GetAll()
    {
        // Callers get the table's own dictionary, so any change they make to it changes the table.
        return _confCache;
    }



    /// <summary>
    /// 加载CSV配置表（读取CSV配置表）
    /// 并存储到_confCache数据库中
    /// </summary>
    /// <param name="path"></param>
    protected void LoadCSV(string path, string encoding = "gb2312")
    {


        // Resources.Load returns null when no text asset exists at the path, and the check below
        // then leaves the table empty without any error.
        TextAsset csvText = Resources.Load<TextAsset>(path);


        if (!csvText)
            return;

        // The asset bytes are decoded with the named encoding; Encoding.GetEncoding throws if that
        // name is not available on the running platform.
        using (StreamReader streamReader = new StreamReader(new MemoryStream(csvText.bytes), Encoding.GetEncoding(encoding)))
        {
            //读取第一行 Comment
            streamReader.ReadLine();

            //读取第二行
            string headerLine = streamReader.ReadLine();
            // Headers must match public field names of T exactly. A name with no match leaves a
            // null entry, and its cells are skipped.
            string[] fieldArr = headerLine.Split(',');
            // fields[i] lines up with column i, which ParseObj relies on when it looks up a field
            // by cell position.
            FieldInfo[] fields = new FieldInfo[fieldArr.Length];
            for (int i = 0; i < fieldArr.Length; i++)
            {
                fields[i] = typeof(T).GetField(fieldArr[i]);
            }

            //读取第3行以后
            string data = null;
            // Every line after the header becomes an entry; a later row with the same _id replaces
            // the earlier one, so the last row wins.
            while ((data = streamReader.ReadLine()) != null)
            {
                T t = new T();

                //解析
                ParseObj(t, fields, data);

                //加入数据库
                _confCache[t._id] = t;


            }
        }

    }
    protected void LoadTxt(string path)
    {
        TextAsset tsAssdet = Resources.Load<TextAsset>(path);
        if (!tsAssdet)
            return;
        string[] lines = tsAssdet.text.Split(Environment.NewLine.ToCharArray());
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i];
        }

    }
    protected void LoadSO(string path)
    {

    }




    /// <summary>
    /// 解析每一行的数据，并且把它们放到T对象身上
    /// </summary>
    /// <param name="t">T类型的对象</param>
    /// <param name="fields">字段数组</param>
    /// <param name="content">内容</param>
    protected virtual void ParseObj(T t, FieldInfo[] fields, string content)
    {
        // Cells are split on plain commas with no quoting, so a cell cannot hold a comma, and a
        // row must not have more cells than the header line has names.
        string[] elements = content.Split(',');
        for (int i = 0; i < elements.Length; i++)
        {
            FieldInfo fieldInfo = fields[i];
            if (fieldInfo == null)
            {
                continue;
            }
            string element = elements[i];

            if (fieldInfo.FieldType == typeof(string))
            {
                fieldInfo.SetValue(t, element);
            }
            else if (fieldInfo.FieldType == typeof(int))
            {
                // int, float and bool cells are parsed with the current culture and throw on an
                // empty or malformed cell, which stops the whole load.
                fieldInfo.SetValue(t, int.Parse(element));
            }
            else if (fieldInfo.FieldType == typeof(float))
            {
                fieldInfo.SetValue(t, float.Parse(element));
            }
            else if (fieldInfo.FieldType == typeof(bool))
            {
                fieldInfo.SetValue(t, bool.Parse(element));
            }
            //表格中的1-2-3，数组类
            else if (fieldInfo.FieldType == typeof(List<int>))
            {
                //1-2-3-4  123，1，12
                string[] parts = element.Split('-');
                // Example: the cell 1-2-3 becomes a list of 1, 2 and 3; an empty cell splits into
                // one empty part, and int.Parse throws on it.
                List<int> values = new List<int>(parts.Length);
                foreach (string part in parts)
                {
                    values.Add(int.Parse(part));
                }
                fieldInfo.SetValue(t, values);
            }
            //string[]类型数组
            else if (fieldInfo.FieldType == typeof(System.Array) || fieldInfo.FieldType == typeof(string[]))
            {
            }
            //public Type type;类型
            else if (fieldInfo.FieldType == typeof(Type))
            {
                // Type.GetType needs a name it can resolve, such as a namespace-qualified one;
                // otherwise it returns null and the field is set to null.
                fieldInfo.SetValue(t, Type.GetType(element));
            }
        }
    }
}
