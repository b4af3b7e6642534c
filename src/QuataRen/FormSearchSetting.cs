namespace QuataRen
{
}
