/*
 * Checks how touch points become digit pieces. Play.PieceFeet builds a model piece's three touches
 * in screen pixels, and the game controller's found pieces are read back after each frame.
 * Analyse.testTroisPoints is also called directly, with the third foot placed just inside and just
 * outside its tolerance. Further tests cover the screen calibration kept in PlayerPrefs and
 * PieceUtils.RotatePiece turning an upside-down 6 or 9 into the other digit.
 */
using System.Collections.Generic;
using System.Globalization;
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class PieceDetectionTests
    {
        [Fact]
        public void ThreeFeetOfADigitAreFoundAndOtherTrianglesAreNot()
        {
            Game game = Play.NewGame();
            game.Touch(Play.PieceFeet(8, 400, 200));
            Assert.Equal(new List<int> { 8 }, Play.FoundDigits());

            // A triangle with a 100-pixel base and a 60-pixel apex matches no model, so nothing is
            // found.
            game.Touch(new Vector2(400, 200), new Vector2(500, 200), new Vector2(450, 260));
            Assert.Empty(Play.FoundDigits());
        }

        [Fact]
        public void APieceStaysFoundWhileOneOfItsFeetStays()
        {
            Game game = Play.NewGame();
            Vector2[] feet = Play.PieceFeet(3, 300, 150);
            game.Touch(feet);
            // With two touches lifted and two frames run, the piece is still found on one foot.
            // Lifting the last touch and running one frame removes it.
            Input.LiftTouch(0);
            Input.LiftTouch(1);
            game.Step();
            game.Step();
            Assert.Equal(new List<int> { 3 }, Play.FoundDigits());
            game.Lift();
            game.Step();
            Assert.Empty(Play.FoundDigits());
        }

        [Fact]
        public void CalibrationIsTakenFromTheDeviceTableAndKeptInPlayerPrefs()
        {
            Play.NewGame();
            Assert.True(Object.FindObjectOfType<GameController2>().IsInitialized());
            // Both axes get 0.135 mm per pixel, the same value as Play.MmPerPixel.
            Assert.Equal(0.135f, PlayerPrefs.GetFloat("hauteur_pixel"));
            Assert.Equal(0.135f, PlayerPrefs.GetFloat("largeur_pixel"));

            // A tablet whose language writes decimals with a comma reads the table's dotted numbers all the same.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                Play.NewGame();
                Assert.Equal(0.135f, PlayerPrefs.GetFloat("hauteur_pixel"));
            }
            finally
            {
                // The original culture is put back even if an assertion fails, so later tests keep
                // parsing as before.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TolerancesOfTheTriangle()
        {
            List<Piece> models = new Config().createPiece();
            // Built with the same scale as PieceFeet, so the 26-unit base and the offsets below
            // are compared at that scale.
            Analyse analyse = new Analyse(Play.MmPerPixel, Play.MmPerPixel);
            Vector2 a = new Vector2(0, 0), b = new Vector2(26, 0), center = new Vector2(13, 0);
            // Offsets of 1.9 in distance and 4.4 degrees from (38, 81) still read as 8. A distance
            // offset of 2.1 alone gives INVALID_PIECE_ID, and a distance of 60 gives -1.
            Assert.Equal(8, analyse.testTroisPoints(a, b, center + Polar(38 + 1.9f, 81 + 4.4f), models).id);
            Assert.Equal(Analyse.INVALID_PIECE_ID, analyse.testTroisPoints(a, b, center + Polar(38 + 2.1f, 81), models).id);
            Assert.Equal(-1, analyse.testTroisPoints(a, b, center + Polar(60, 81), models).id);
        }

        private static Vector2 Polar(float rho, float degrees)
        {
            // Degrees are turned into radians, then x = cos·rho and y = sin·rho. For example,
            // Polar(10, 90) gives about (0, 10).
            double r = degrees * System.Math.PI / 180.0;
            return new Vector2((float)System.Math.Cos(r) * rho, (float)System.Math.Sin(r) * rho);
        }

        [Fact]
        public void AnUpsideDownSixIsANineAndANineASix()
        {
            // A 6 at alpha 180 becomes a 9, and a 9 at alpha -100 becomes a 6. A 6 at alpha 10
            // stays a 6, so only a turned piece swaps.
            Piece six = new Piece(6, 46, 81, 2, false);
            six.alpha = 180;
            Piece nine = new Piece(9, 46, 99, 159, false);
            nine.alpha = -100;
            Piece upright = new Piece(6, 46, 81, 2, false);
            upright.alpha = 10;
            List<Piece> turned = PieceUtils.RotatePiece(new List<Piece> { six, nine, upright });
            Assert.Equal(new int[] { 9, 6, 6 }, new int[] { turned[0].id, turned[1].id, turned[2].id });
        }
    }
}
