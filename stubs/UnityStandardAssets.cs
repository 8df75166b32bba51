// Stand-in for the outside namespace that IE_BobManager imports and uses nothing from.
namespace UnityStandardAssets.Characters.FirstPerson {
}
