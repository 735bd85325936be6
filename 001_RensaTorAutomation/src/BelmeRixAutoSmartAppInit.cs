using RensaTor.Automation.Base;

namespace RensaTor.Automation
{
}
