namespace XX
{
    public static class Common
    {
        public const int INTEGER_ONE = 1;
        /// <summary>
        /// The map jobs wait 2, 1, 0.4 and 0.06 of this: the 1, 0.5, 0.2 and 0.03 s intervals of Constants.
        /// </summary>
        public const float CheckTimeInterval = 0.5f;
    }
}
