/*
 * Draws the outline pieces of an exterior wall cell in the base camp grid by taking GameObjects
 * from two pools and parenting them to this view. Show records the model's grid coordinates, and
 * UpdateWalls rebuilds the outline. CleanWalls first returns every held piece to its pool. Then
 * each Update method asks its HasToShow predicate, which inspects neighbouring cells of the camp
 * model, and takes a fresh piece when the answer is true. The left and right pieces come from the
 * horizontal pool and the four top pieces from the vertical pool, each using the same string key
 * for Provide and Free.
 */
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Data;
using Zenject;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms {
    public class ExteriorWallView : RoomView {
        #region Dependencies
        /// <summary>
        /// Supplies the "left" and "right" pieces; the key given to Provide must be given again to
        /// Free for the piece to go back.
        /// </summary>
        [Inject(Id = "exteriorWallHorizontalPool")] private PoolByType _horizontalPiecesPool;
        /// <summary>
        /// Supplies the "top_left", "top_right", "top_middle" and "top_single" pieces, under the
        /// same matching-key rule as the horizontal pool.
        /// </summary>
        [Inject(Id = "exteriorWallVerticalPool")] private PoolByType _verticalPiecesPool;

        /// <summary>
        /// Camp whose model HasBuiltRoom queries by integer coordinates.
        /// </summary>
        [Inject] private BaseCampController _basecamp;
        #endregion

        #region Parameters
        /// <summary>
        /// Grid cell of the shown model, kept so UpdateWalls can run again later without the model;
        /// it stays at its default value until Show has run with an ExteriorWall.
        /// </summary>
        private Vector2 _position;
        #endregion

        #region Fields
        /// <summary>
        /// Each of these fields holds the piece currently taken from a pool, or null when none is
        /// held; the Hide methods rely on that null to skip freeing.
        /// </summary>
        public GameObject rightWall;
        public GameObject leftWall;
        public GameObject topLeftWall;
        public GameObject topRightWall;
        public GameObject topMiddleWall;
        public GameObject topSingleWall;
        #endregion

        /// <summary>
        /// Models of any other type are ignored, leaving the previous position and pieces
        /// untouched.
        /// </summary>
        protected override void Show(RoomModel model) {
            if (!(model is ExteriorWall)) return;

            _position = new Vector2(model.X, model.Y);
            UpdateWalls();
        }

        public override void Clean() {
            CleanWalls();
        }

        #region Walls
        /// <summary>
        /// Cleaning first returns held pieces to their pools before the predicates decide which to
        /// take again, so a neighbour that has gone since the last call leaves no stale piece
        /// behind.
        /// </summary>
        public void UpdateWalls() {
            CleanWalls();
            UpdateLeftWall();
            UpdateRightWall();
            UpdateTopLeftWall();
            UpdateTopRightWall();
            UpdateTopMiddleWall();
            UpdateTopSingleWall();
        }

        public void CleanWalls() {
            HideLeftWall();
            HideRightWall();
            HideTopLeftWall();
            HideTopRightWall();
            HideTopMiddleWall();
            HideTopSingleWall();
        }
        #endregion

        #region RightWall
        /// <summary>
        /// Parents the pooled piece to this view and moves it onto this view's world position; the
        /// previous reference in rightWall is overwritten, so it should already be empty, as
        /// CleanWalls leaves it inside UpdateWalls.
        /// </summary>
        public void ShowRightWall() {
            rightWall = _horizontalPiecesPool.Provide("right");
            rightWall.transform.SetParent(transform);
            rightWall.transform.position = transform.position;
        }

        /// <summary>
        /// The field is cleared only when the pool accepts the piece back; if Free returns false
        /// the reference is kept and a later Hide tries again.
        /// </summary>
        public void HideRightWall() {
            if (rightWall == null) return;
            if (_horizontalPiecesPool.Free("right", rightWall)) {
                rightWall = null;
            }
        }

        /// <summary>
        /// Called on its own, this refreshes one piece without touching the others.
        /// </summary>
        public void UpdateRightWall() {
            if (HasToShowRightWall()) {
                ShowRightWall();
            } else {
                HideRightWall();
            }
        }
        #endregion

        #region LeftWall
        public void ShowLeftWall() {
            leftWall = _horizontalPiecesPool.Provide("left");
            leftWall.transform.SetParent(transform);
            leftWall.transform.position = transform.position;
        }

        public void HideLeftWall() {
            if (leftWall == null) return;
            if (_horizontalPiecesPool.Free("left", leftWall)) {
                leftWall = null;
            }
        }

        public void UpdateLeftWall() {
            if (HasToShowLeftWall()) {
                ShowLeftWall();
            } else {
                HideLeftWall();
            }
        }
        #endregion

        #region TopLeftWall
        public void ShowTopLeftWall() {
            topLeftWall = _verticalPiecesPool.Provide("top_left");
            topLeftWall.transform.SetParent(transform);
            topLeftWall.transform.position = transform.position;
        }

        public void HideTopLeftWall() {
            if (topLeftWall == null) return;
            if (_verticalPiecesPool.Free("top_left", topLeftWall)) {
                topLeftWall = null;
            }
        }

        public void UpdateTopLeftWall() {
            if (HasToShowTopLeftWall()) {
                ShowTopLeftWall();
            } else {
                HideTopLeftWall();
            }
        }
        #endregion

        #region TopRightWall
        public void ShowTopRightWall() {
            topRightWall = _verticalPiecesPool.Provide("top_right");
            topRightWall.transform.SetParent(transform);
            topRightWall.transform.position = transform.position;
        }

        public void HideTopRightWall() {
            if (topRightWall == null) return;
            if (_verticalPiecesPool.Free("top_right", topRightWall)) {
                topRightWall = null;
            }
        }

        public void UpdateTopRightWall() {
            if (HasToShowTopRightWall()) {
                ShowTopRightWall();
            } else {
                HideTopRightWall();
            }
        }
        #endregion

        #region TopMiddleWall
        public void ShowTopMiddleWall() {
            topMiddleWall = _verticalPiecesPool.Provide("top_middle");
            topMiddleWall.transform.SetParent(transform);
            topMiddleWall.transform.position = transform.position;
        }

        public void HideTopMiddleWall() {
            if (topMiddleWall == null) return;
            if (_verticalPiecesPool.Free("top_middle", topMiddleWall)) {
                topMiddleWall = null;
            }
        }

        public void UpdateTopMiddleWall() {
            if (HasToShowTopMiddleWall()) {
                ShowTopMiddleWall();
            } else {
                HideTopMiddleWall();
            }
        }
        #endregion

        #region TopSingleWall
        public void ShowTopSingleWall() {
            topSingleWall = _verticalPiecesPool.Provide("top_single");
            topSingleWall.transform.SetParent(transform);
            topSingleWall.transform.position = transform.position;
        }

        public void HideTopSingleWall() {
            if (topSingleWall == null) return;
            if (_verticalPiecesPool.Free("top_single", topSingleWall)) {
                topSingleWall = null;
            }
        }

        public void UpdateTopSingleWall() {
            if (HasToShowTopSingleWall()) {
                ShowTopSingleWall();
            } else {
                HideTopSingleWall();
            }
        }
        #endregion

        #region Has Methods
        /// <summary>
        /// The right piece depends on the cell at Left(): it shows when that cell holds a built
        /// room (not an exterior wall) that is not an Orchard, so an Orchard neighbour leaves this
        /// side open.
        /// </summary>
        private bool HasToShowRightWall() {
            var thereIsRoomToTheLeft = HasRoom(_position.Left());
            var thereIsOrchardToTheLeft = baseCampController.View.Model.GetRoom(_position.Left()) is Orchard;
            return thereIsRoomToTheLeft && !thereIsOrchardToTheLeft;
        }

        /// <summary>
        /// Mirror of HasToShowRightWall: the left piece is driven by the cell at Right().
        /// </summary>
        private bool HasToShowLeftWall() {
            var thereIsRoomToTheRight = HasRoom(_position.Right());
            var thereIsOrchardToTheRight = baseCampController.View.Model.GetRoom(_position.Right()) is Orchard;
            return thereIsRoomToTheRight && !thereIsOrchardToTheRight;
        }

        /// <summary>
        /// All four top predicates share two gates: this cell is above GroundLevel, and the cell at
        /// Bottom() holds a built non-Orchard room. They then split on the two lower diagonal
        /// cells, so at most one top piece shows. top_left needs a room at bottom-right only,
        /// top_right at bottom-left only, top_middle at both, top_single at neither. Example: a
        /// cell above ground with rooms below and at bottom-right, and empty left and bottom-left
        /// cells, gets top_left.
        /// </summary>
        private bool HasToShowTopLeftWall() {
            var isNotInGround = _position.y > baseCampController.View.Model.GroundLevel;
            var thereIsRoomBellow = HasRoom(_position.Bottom())
                    && !(baseCampController.View.Model.GetRoom(_position.Bottom()) is Orchard);
            var noRoomInLeft = !HasRoom(_position.Left());
            var noRoomInBottomLeft = !HasRoom(_position.Left().Bottom());
            var thereIsRoomInBottomRight = HasRoom(_position.Right().Bottom());

            return isNotInGround && thereIsRoomBellow && noRoomInLeft
                        && noRoomInBottomLeft && thereIsRoomInBottomRight;
        }

        /// <summary>
        /// Mirror of the top-left test; the cell at Right() must also be empty, so a room at
        /// Right() stops this piece.
        /// </summary>
        private bool HasToShowTopRightWall() {
            var isNotInGround = _position.y > baseCampController.View.Model.GroundLevel;
            var thereIsRoomBellow = HasRoom(_position.Bottom())
                    && !(baseCampController.View.Model.GetRoom(_position.Bottom()) is Orchard);
            var noRoomInRight = !HasRoom(_position.Right());
            var noRoomInBottomRight = !HasRoom(_position.Right().Bottom());
            var thereIsRoomInBottomLeft = HasRoom(_position.Left().Bottom());

            return isNotInGround && thereIsRoomBellow && noRoomInRight
                        && noRoomInBottomRight && thereIsRoomInBottomLeft;
        }

        /// <summary>
        /// The side cells at Left() and Right() are not checked here, only the two lower diagonals.
        /// </summary>
        private bool HasToShowTopMiddleWall() {
            var isNotInGround = _position.y > baseCampController.View.Model.GroundLevel;
            var thereIsRoomBellow = HasRoom(_position.Bottom())
                && !(baseCampController.View.Model.GetRoom(_position.Bottom()) is Orchard);
            var thereIsRoomInBottomLeft = HasRoom(_position.Left().Bottom());
            var thereIsRoomInBottomRight = HasRoom(_position.Right().Bottom());

            return isNotInGround && thereIsRoomBellow
                        && thereIsRoomInBottomLeft && thereIsRoomInBottomRight;
        }

        /// <summary>
        /// Requires all four side and diagonal cells to be empty, so the room below stands alone
        /// with nothing beside it.
        /// </summary>
        private bool HasToShowTopSingleWall() {
            var isNotInGround = _position.y > baseCampController.View.Model.GroundLevel;
            var thereIsRoomBellow = HasRoom(_position.Bottom())
                && !(baseCampController.View.Model.GetRoom(_position.Bottom()) is Orchard);
            var noRoomInRight = !HasRoom(_position.Right());
            var noRoomOnLeft = !HasRoom(_position.Left());
            var noRoomInBottomLeft = !HasRoom(_position.Left().Bottom());
            var noRoomInBottomRight = !HasRoom(_position.Right().Bottom());


            return isNotInGround && thereIsRoomBellow && noRoomInRight
                        && noRoomOnLeft && noRoomInBottomLeft && noRoomInBottomRight;
        }

        /// <summary>
        /// Float coordinates are truncated toward zero by the int cast, e.g. (2.7, -0.7) becomes
        /// (2, 0).
        /// </summary>
        private bool HasRoom(Vector2 position) {
            return HasBuiltRoom((int)position.x, (int)position.y);
        }

        /// <summary>
        /// A cell counts only if the model returns a room that is not an ExteriorWall, so
        /// neighbouring exterior walls never trigger pieces; Orchard cells pass this test and are
        /// excluded by the callers instead.
        /// </summary>
        private bool HasBuiltRoom(int x, int y) {
            var otherRoom = _basecamp.View.Model.GetRoom(x, y);
            var isValidRoom = otherRoom != null;
            var isOuterWall = otherRoom is ExteriorWall;

            return isValidRoom && !isOuterWall;
        }
        #endregion
    }
}
