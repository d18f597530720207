/*
 * Static class holding one private hash-key string constant, visible only inside it.
 */
namespace vallera
{
	public static class Encrypter
	{
		private const string HASHKEY = "<HASH_KEY>";
	}
}
