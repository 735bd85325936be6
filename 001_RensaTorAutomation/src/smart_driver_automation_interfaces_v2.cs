namespace RensaTor.Automation
{
}
