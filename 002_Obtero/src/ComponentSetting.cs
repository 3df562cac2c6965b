/*
 * Serializable data that names a component and lists key/value parameters, each of which can also
 * hold a GameObject reference.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComponentSetting : MonoBehaviour {
    // 対象コンポーネント名
    public string componentName;
    // 対象パラメータリスト
    public List<Param> paramList;
    
    [Serializable]
    public class Param {
        public string key;
        public string value;
        public GameObject gameObjectValue;
    }
}
