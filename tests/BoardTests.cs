/*
 * Checks BlockGrid's matching, falling and power-up rules inside a running Game1. Each test starts
 * a one-player game, lets the first column land and empties the board with landed, then places
 * cells directly with put. It steps the grid with update(0), which leaves the next column alone,
 * and compares the whole 10-by-15 board with onlyThese. Each texture from colour is a separate
 * object, so Assert.Same tells colours apart by reference. Row 14 is the bottom row, and power-up
 * textures are read from powerUpClass after cheat.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNABlocker;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// A one-player game whose first column has landed, on an emptied board.
    /// </summary>
    static BlockGrid landed(Game1 g)
    {
        BlockGrid grid = g.StartGame().blockGrid;
        // The top-left cell's texture at the start counts as the empty-cell texture, both here and
        // in onlyThese.
        Texture2D alpha = grid.blockArray[0, 0].getTexture();
        // Steps with 45 until the drop engine reports the first column finished. Only after that
        // is the board reset, so no falling block is left to land later.
        while (!grid.blockDropEngine.finishedFalling())
            grid.update(45);
        foreach (Block b in grid.blockArray)
        {
            b.setTexture(alpha);
            b.inUse = false;
        }
        return grid;
    }

    static Texture2D colour(Game1 g)
    {
        // Only the object's identity matters; each call gives a new colour that matches no other.
        return new Texture2D(g.GraphicsDevice, 45, 45);
    }

    static void put(BlockGrid grid, int col, int row, Texture2D tex)
    {
        grid.blockArray[col, row].setTexture(tex);
        grid.blockArray[col, row].inUse = true;
    }

    /// <summary>
    /// Steps the grid without moving the next column, until the board is still.
    /// </summary>
    static void settle(BlockGrid grid)
    {
        // A fixed 40 steps. A board that needs more would still be moving when it is compared.
        for (int i = 0; i < 40; i++)
            grid.update(0);
    }

    /// <summary>
    /// Every cell but those named is empty, and every cell is drawn at its own place.
    /// </summary>
    static void onlyThese(BlockGrid grid, params (int col, int row, Texture2D tex)[] cells)
    {
        Texture2D alpha = grid.blockArray[0, 0].getTexture();
        for (int col = 0; col < 10; col++)
            for (int row = 0; row < 15; row++)
            {
                Block b = grid.blockArray[col, row];
                Texture2D expected = alpha;
                foreach (var c in cells)
                    if (c.col == col && c.row == row)
                        expected = c.tex;
                Assert.Same(expected, b.getTexture());
                // A cell must be in use exactly when its texture differs from the empty one.
                Assert.Equal(expected != alpha, b.inUse);
                // Catches a block that moved in the array without its coords: for example, cell
                // (0,14) must sit at (420,660).
                Assert.Equal(new Vector2(420 + 45 * col, 30 + 45 * row), b.coords);
            }
    }

    [Fact]
    public void FourTouchingBlocksOfOneColourClearAndScoreButThreeDoNot()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            Texture2D red = colour(g), blue = colour(g);
            // The four reds form a T (three on row 14 and one above the middle) and clear. The
            // three blues in a row stay, and the clear scores 40 for 4 blocks.
            put(grid, 0, 14, red); put(grid, 1, 14, red); put(grid, 1, 13, red); put(grid, 2, 14, red);
            put(grid, 5, 14, blue); put(grid, 6, 14, blue); put(grid, 7, 14, blue);
            settle(grid);
            onlyThese(grid, (5, 14, blue), (6, 14, blue), (7, 14, blue));
            Assert.Equal(40, grid.scoreClass.getTotalScore());
            Assert.Equal(4, grid.scoreClass.getTotalBlockNo());
        });
    }

    [Fact]
    public void AfterAClearTheBlocksAboveFallIntoTheEmptiedCellsAndNothingElseChanges()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            Texture2D red = colour(g), a = colour(g), b = colour(g), c = colour(g), d = colour(g);
            // Column 0 rows 11 to 14 is a red group. When it clears, a and b fall four rows, from
            // 10 and 9 to 14 and 13. The red at column 2 is cut off from it by column 1.
            for (int row = 11; row < 15; row++)
                put(grid, 0, row, red);
            put(grid, 0, 10, a); put(grid, 0, 9, b);
            put(grid, 1, 14, c); put(grid, 1, 13, d); put(grid, 2, 14, red);
            settle(grid);
            onlyThese(grid, (0, 14, a), (0, 13, b), (1, 14, c), (1, 13, d), (2, 14, red));
            // The drop engine's own sweep moves settled blocks, the leftmost column's too, into the
            // gaps under them, each with its colour and in its own place.
            grid.blockArray[0, 14].setTexture(grid.blockArray[0, 0].getTexture());
            grid.blockArray[0, 14].inUse = false;
            put(grid, 1, 11, c);
            Assert.False(grid.blockDropEngine.dropBlocks());
            onlyThese(grid, (0, 14, b), (1, 14, c), (1, 13, d), (1, 12, c), (2, 14, red));
        });
    }

    [Fact]
    public void AHeavyBlockCrushesTheBlockUnderItAndIsRemovedOnTheBottomRow()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            grid.powerUpClass.cheat();
            Texture2D heavy = grid.powerUpClass.getRight(), a = colour(g);
            put(grid, 0, 14, a); put(grid, 0, 13, heavy); put(grid, 3, 14, a);
            // Steps until the heavy block reaches the bottom row, at most 40 times. By then the
            // block that was under it is gone and row 13 is empty.
            for (int i = 0; i < 40 && grid.blockArray[0, 14].getTexture() != heavy; i++)
                grid.update(0);
            Assert.Same(heavy, grid.blockArray[0, 14].getTexture());
            Assert.False(grid.blockArray[0, 13].inUse);
            settle(grid);
            // After settling, the heavy block itself has left the bottom row, and only the
            // separate block at column 3 remains.
            onlyThese(grid, (3, 14, a));
        });
    }

    [Fact]
    public void ABombClearsItsWholeRowAndColumnWhenItsCountdownEnds()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            grid.powerUpClass.cheat();
            Texture2D bomb = grid.powerUpClass.getLeft(), a = colour(g), b = colour(g), c = colour(g), d = colour(g), e = colour(g);
            // Row 14 holds a at column 0, a at column 8 and b at column 9. Column 4 holds c and d
            // above the bomb, and e sits on the a at column 8.
            put(grid, 4, 14, bomb); put(grid, 0, 14, a); put(grid, 9, 14, b);
            put(grid, 4, 13, c); put(grid, 4, 12, d); put(grid, 8, 14, a); put(grid, 8, 13, e);
            for (int i = 0; i < 350; i++)
                grid.update(0);
            // 350 steps are not enough; the bomb is still in place.
            Assert.Same(bomb, grid.blockArray[4, 14].getTexture());
            settle(grid);
            // Row 14 and column 4 are cleared, and e falls from (8,13) to (8,14).
            onlyThese(grid, (8, 14, e));
        });
    }

    [Fact]
    public void ABombThatFallsPartwayThroughItsCountdownGoesOffWhenItsFirstCountdownEnds()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            grid.powerUpClass.cheat();
            Texture2D bomb = grid.powerUpClass.getLeft(), super = grid.powerUpClass.getUp(), red = colour(g);
            put(grid, 4, 14, red); put(grid, 4, 13, bomb); put(grid, 0, 14, red);
            for (int i = 0; i < 200; i++)
                grid.update(0);
            // The colour-clearing block lands on the red at column 0 and clears every red,
            // including the one under the bomb. The bomb then falls one row partway through its
            // countdown.
            put(grid, 0, 13, super);
            for (int i = 0; i < 40 && grid.blockArray[4, 14].getTexture() != bomb; i++)
                grid.update(0);
            Assert.Same(bomb, grid.blockArray[4, 14].getTexture());
            for (int i = 0; i < 200; i++)
                grid.update(0);
            // After 200 more steps the bomb has gone off and taken every cell with it.
            onlyThese(grid);
        });
    }

    [Fact]
    public void AColourClearingBlockClearsEveryBlockOfTheColourUnderIt()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            grid.powerUpClass.cheat();
            Texture2D super = grid.powerUpClass.getUp(), red = colour(g), blue = colour(g);
            put(grid, 0, 14, red); put(grid, 0, 13, super);
            // Every red, wherever it lies, is cleared along with the clearing block itself; the
            // blue under the red at column 6 stays.
            put(grid, 4, 14, red); put(grid, 6, 14, blue); put(grid, 6, 13, red); put(grid, 9, 14, red);
            settle(grid);
            onlyThese(grid, (6, 14, blue));
        });
    }

    [Fact]
    public void HoldingTheDPadPutsAPowerUpBlockInTheNextColumnOncePerPress()
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            Texture2D alpha = grid.blockArray[0, 0].getTexture();
            grid.powerUpClass.cheat();
            // The first frame with button 11 held uses the up slot. A refill while the button is
            // still held is not used, and releasing it uses nothing.
            TheGame.PadButton(11, true);
            g.Frame();
            Assert.Same(alpha, grid.powerUpClass.getUp());
            grid.powerUpClass.cheat();
            g.Frame();
            TheGame.PadButton(11, false);
            g.Frame();
            Assert.NotSame(alpha, grid.powerUpClass.getUp());
        });
    }

    [Theory]
    [InlineData(2, Keys.D7)]
    [InlineData(3, Keys.D6)]
    [InlineData(5, Keys.D5)]
    public void AChainFillsItsPowerUpSlotAndItsKeyPutsThatBlockInTheNextColumn(int groups, Keys key)
    {
        TheGame.Run(g =>
        {
            BlockGrid grid = landed(g);
            PowerUpClass slots = grid.powerUpClass;
            Texture2D alpha = grid.blockArray[0, 0].getTexture();
            // Each of the first groups columns gets four cells of its own colour, making one group
            // per column. Two groups fill the left slot, three the right, five the up slot.
            for (int col = 0; col < groups; col++)
            {
                Texture2D t = colour(g);
                for (int row = 11; row < 15; row++)
                    put(grid, col, row, t);
            }
            settle(grid);
            Texture2D[] filled = { slots.getLeft(), slots.getRight(), slots.getUp() };
            int slot = groups == 2 ? 0 : groups == 3 ? 1 : 2;
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == slot, filled[i] != alpha);
            g.Press(key);
            // Pressing the key moves the filled slot's block into the second next block and leaves
            // that slot empty; for example, 3 groups and D6 use the right slot.
            Assert.Same(filled[slot], grid.nextBlocks[1].getTexture());
            Assert.Same(alpha, new Texture2D[] { slots.getLeft(), slots.getRight(), slots.getUp() }[slot]);
        });
    }
}
