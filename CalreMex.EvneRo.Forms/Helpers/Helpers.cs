namespace CalreMex.EvneRo.Forms.Helpers
{
    // BadgeControl imports this namespace; it holds no types.
}
