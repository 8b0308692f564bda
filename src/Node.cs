namespace Node
{
}
