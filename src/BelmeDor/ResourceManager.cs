/*
 * A Manager subclass that adds no members of its own.
 */
using UnityEngine;

namespace BelmeDor
{
    public class ResourceManager : Manager {

    }
}
