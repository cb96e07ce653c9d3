/*
 * Gives every data storage a shared loader. Load(string) reads a TextAsset through
 * ResourceManager, parses it as a plist with DTDs allowed and no external resolver, and passes the
 * result to the subclass's Load(PList).
 */
using UnityEngine;

using PelbeLor.Library;
using PelbeLor.Library.Unity;
using PelbeLor.Library.Data;
using System.Xml;
using System.IO;

public interface ILogicDataStorage
{
    void Load(string path);
    void Load(PList plist);
}

public abstract class LogicDataStorageBase : ILogicDataStorage
{
    public void Load(string path)
    {
        var asset = ResourceManager.Instance.Load<TextAsset>(path);
        var memory = new MemoryStream(asset.bytes);
        var setting = new XmlReaderSettings();
        setting.ProhibitDtd = false;
        setting.XmlResolver = null;
        this.Load(new PList(XmlReader.Create(memory, setting)));
    }

    public abstract void Load(PList plist);
}
