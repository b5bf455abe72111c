namespace LanlaNor.AnimationPlay
{
    /// <summary>
    /// How a character is moved by the player's arrow keys (MasterCharacterInfo.MoveAnimation);
    /// the numbers are the direction codes the player window passes: up 0, down 1, left 2, right 3.
    /// </summary>
    public static class CharacterMovingInfo
    {
        public enum MoveStyle
        {
            Forward = 0,
            Retreat = 1,
            Left = 2,
            Right = 3
        }
    }
}
