/*
 * Returns the first active object with the given name only if it has no parent, so a child found
 * first gives null.
 */
using UnityEngine;

namespace mLib {
    public class Lib {
        // 부모 없는 오브젝트 찾기
        public static GameObject getRootObj(string name)
        {
            GameObject go = GameObject.Find(name);
            if(go != null && go.transform.parent == null)
            {
                return go;
            }
            return null;
        }
    }
}
