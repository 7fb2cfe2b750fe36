// The maker's framework namespace, named by IAPCondition's using line; no type of it is used here.
namespace Framework.Core
{
}
