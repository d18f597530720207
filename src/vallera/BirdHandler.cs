namespace vallera
{
    public sealed class BirdHandler
    {
        /// <summary>
        /// Shared bird data; null until something assigns it.
        /// </summary>
        public Birds data = null;

        static readonly BirdHandler _instance = new BirdHandler();

        BirdHandler(){//so there is not created additional objects

        }

        public static BirdHandler Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
