/*
 * One screen's name and resource path, plus the list shape UIManager reads from JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class UITypeInfo
{
    public string UIClassName;
    public string UIPath;

}

[System.Serializable]
public class UITypeInfoList
{
    public List<UITypeInfo> uiTypeInfoList;
}
