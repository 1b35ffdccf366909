/*
 * A Base2DObject subclass that adds no members or behavior.
 */
using UnityEngine;

public class objectArenaResultLevelUp : Base2DObject {
}
