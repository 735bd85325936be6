
namespace RensaTor.Automation
{
}
