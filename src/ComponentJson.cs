using System.Collections.Generic;
using UnityEngine;

//组件序列化类
[System.Serializable]
public class ComponentJson
{
    //组件的类型
    public System.Type type;
    //组件的数据属性脚本
    public List<string> dataNames = new List<string>();

    //组件的数据值脚本
    public List<object> dataValues = new List<object>();

    //组件的数据类型脚本
    public List<System.Type> dataTypes = new List<System.Type>();
    //组件的方法脚本
    public List<string> methodNames = new List<string>();

    //组件的方法值脚本
    public List<object> methodValues = new List<object>();

    //组件的方法类型脚本
    public List<System.Type> methodTypes = new List<System.Type>();
}
