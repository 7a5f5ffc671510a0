// Stands in for Unity's Standard Assets utility scripts (namespace UnityStandardAssets.Utility): the
// scripts import the namespace but use nothing in it, so only the namespace is declared.
namespace UnityStandardAssets.Utility
{
}
