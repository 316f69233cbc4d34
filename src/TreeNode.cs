/// <summary>
/// Node of a binary split tree that places rectangles in a fixed area. A leaf either holds one
/// exact-fit item (Filled) or is free. Inserting into a free leaf larger than the item splits it
/// into Left and Right along the side with more space left over, then recurses into Left. The node
/// returned has the rectangle where the item goes.
/// </summary>
public class TreeNode
{
    private TreeNode Left;
    private TreeNode Right;
    private bool Filled;
    private Rectangle Rect;
    private PreviewItem ItemSlotWidget;
    public TreeNode()
    {
    }

    private bool Fits(PreviewItem previewItem)
    {
        bool fits = false;

        if (previewItem.Width <= Rect.Width && previewItem.Height <= this.Rect.Height)
            fits = true;

        return fits;
    }
    public TreeNode Insert(PreviewItem previewItem)
    {
        // Split nodes hold nothing themselves: try the left part first, then the right.
        if (this.Left != null)
        {
            TreeNode leftNode = this.Left.Insert(previewItem);
            if (leftNode != null)
                return leftNode;
            TreeNode rightNode = this.Right.Insert(previewItem);
            if (rightNode != null)
                return rightNode;
            return null;
        }
        if (this.Right != null)
        {
            TreeNode rightNode = this.Right.Insert(previewItem);
            if (rightNode != null)
                return rightNode;
        }
        if (this.Filled)
            return null;
        //no PreviewItems are bigger than PreviewItemArea!!
        if (!Fits(previewItem))
            return null;
        // This uses exact float equality, so only a perfect match fills the leaf. Otherwise the
        // split below runs and Left is cut again until the sizes match.
        if (previewItem.Width == this.Rect.Width && previewItem.Height == this.Rect.Height)
        {
            this.Filled = true;
            return this;
        }
        this.Left = new TreeNode();
        this.Right = new TreeNode();
        float width = this.Rect.Width - previewItem.Width;
        float hight = this.Rect.Height - previewItem.Height;
        Rectangle rect = this.Rect;
        // Example: a 10x6 leaf and a 2x3 item leave 8 across and 3 down, so the cut is vertical:
        // Left is 2x6 at X and Right is 8x6 at X+2. Inserting into Left then leaves 0 across and 3
        // down, which gives Left 2x3 with Right 2x3 below it, and that Left fits the item exactly.
        if (width > hight)
        {
            this.Left.SetRect(new TreeNode.Rectangle(rect.X, rect.Y, previewItem.Width, rect.Height));
            this.Right.SetRect(new TreeNode.Rectangle(rect.X + previewItem.Width, rect.Y, rect.Width - previewItem.Width, rect.Height));
        }
        else
        {
            this.Left.SetRect(new TreeNode.Rectangle(rect.X, rect.Y, rect.Width, previewItem.Height));
            this.Right.SetRect(new TreeNode.Rectangle(rect.X, rect.Y + previewItem.Height, rect.Width, rect.Height - previewItem.Height));
        }
        return this.Left.Insert(previewItem);
    }

    /// <summary>
    /// Rectangle is a struct, so this returns a copy; changing the copy does not move the node.
    /// </summary>
    public Rectangle GetRect()
    {
        return Rect;
    }

    public void SetRect(Rectangle val)
    {
        Rect = val;
    }

    public struct Rectangle
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public Rectangle(float X, float Y, float Width, float Height)
        {
            this.X = X;
            this.Y = Y;
            this.Width = Width;
            this.Height = Height;
        }

        public float GetWidth()
        {
            return this.Width;
        }

        public void SetWidth(float val)
        {
            this.Width = val;
        }

        public float GetHeight()
        {
            return this.Height;
        }

        public void SetHeight(float val)
        {
            this.Height = val;
        }

        public float GetX()
        {
            return this.X;
        }

        public void SetX(float val)
        {
            this.X = val;
        }

        public float GetY()
        {
            return this.Y;
        }

        public void SetY(float val)
        {
            this.Y = val;
        }
    }
}
