/*
 * Builds a Canvas from a Template, placing one Border per TemplateImage at its Left, Top, ZIndex
 * and rotation, filled with the slot's picture or a placeholder colour. The two mouse delegates
 * and SelectedImage are read during each Render call, so callers must set them first; changing
 * them later does not touch borders already built. Every call makes a new Canvas and new Borders.
 * Each Border carries its TemplateImage in Tag, which lets the shared mouse handlers find the slot
 * that was pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;

namespace SnapAndTapCollage
{
    public class Renderer
    {
        public Renderer()
        {
           
        }

        /// <summary>
        /// Zero thickness, used for filled slots in both overloads and for empty slots in the
        /// first, so those borders show no outline unless a branch replaces it.
        /// </summary>
        private Thickness _BorderThickness = new Thickness(0);
        /// <summary>
        /// Outline colour for empty slots; also assigned when borders are hidden, where the
        /// thickness is forced to zero.
        /// </summary>
        private Color _EmptySlotBorderColor = Colors.Black;
        /// <summary>
        /// Outline colour for slots holding a picture; visible only where a non-zero thickness is
        /// set.
        /// </summary>
        private Color _FilledSlotBorderColor = Colors.White;

        /// <summary>
        /// The delegate value is copied into each Border's event when Render runs, so reassigning
        /// it afterwards leaves existing borders unchanged.
        /// </summary>
        private MouseButtonEventHandler _MouseButtonUpEventHandlerDelegate;
        public MouseButtonEventHandler MouseButtonUpEventHandlerDelegate
        {
            get { return _MouseButtonUpEventHandlerDelegate; }

            set { _MouseButtonUpEventHandlerDelegate = value; }
        }

        private MouseButtonEventHandler _MouseButtonDownEventHandlerDelegate;
        public MouseButtonEventHandler MouseButtonDownEventHandlerDelegate
        {

            get { return _MouseButtonDownEventHandlerDelegate; }

            set { _MouseButtonDownEventHandlerDelegate = value; }
        }

        /// <summary>
        /// Compared by reference against each TemplateImage during Render; null highlights nothing.
        /// </summary>
        private TemplateImage _SelectedImage;
        public TemplateImage SelectedImage
        {
            get { return _SelectedImage; }

            set { _SelectedImage = value; }
        }

        /// <summary>
        /// Filled slots get the default frame, and the selected filled slot gets a 4-pixel gold
        /// outline; empty slots stay transparent unless showBorders is true, when they get a white,
        /// gold or light grey fill.
        /// </summary>
        public Canvas Render(Template template,bool showBorders)
        {

            // create master canvas
            Canvas masterCanvas = new Canvas() { Width = template.Width, Height = template.Height, Background = new SolidColorBrush(template.BackgroundColor) };

            // loop through images

            if (template.Images.Count > 0)
            {
                // Stacking follows ZIndex set below; slots with equal ZIndex stack in list order,
                // later ones on top.
                foreach (TemplateImage image in template.Images)
                {
                    // create imageFrame
                    Border border = new Border()
                    {
                        Width = image.Width,
                        Height = image.Height,
                        Tag = image,
                        IsHitTestVisible=true
                    };

                    // Every Border shares the same handlers, which tell slots apart through the
                    // Tag set above.
                    border.MouseLeftButtonDown += _MouseButtonDownEventHandlerDelegate;
                    border.MouseLeftButtonUp += _MouseButtonUpEventHandlerDelegate;
                    
                    // if image is not null
                    if (image.Image != null)
                    {
                        // create imageBrush
                        ImageBrush imageBrush = new ImageBrush() { ImageSource = image.Image, Stretch=System.Windows.Media.Stretch.Uniform };

                        // assign imageBrush to background of imageFrame
                        border.Background = imageBrush;


                        // With the default zero thickness, an unselected filled slot shows no
                        // visible outline.
                        border.BorderThickness = this._BorderThickness;
                        border.BorderBrush = new SolidColorBrush(this._FilledSlotBorderColor);

                        // check if current image is selected (for drag and drop)
                        if (image == this._SelectedImage)
                        {
                            // A 4-pixel opaque gold outline marks the selected filled slot and
                            // overrides the default frame.
                            border.BorderThickness = new Thickness(4);
                            border.BorderBrush = new SolidColorBrush(Color.FromArgb(255,255,201,14));
                        }
                    }
                    else
                    {
                        // A transparent brush, unlike no brush, is still hit-testable, so an empty
                        // slot keeps receiving mouse clicks.
                        border.Background = new SolidColorBrush(Colors.Transparent);
                        border.BorderThickness = this._BorderThickness;

                        if (showBorders)
                        {
                            border.BorderBrush = new SolidColorBrush(this._EmptySlotBorderColor);

                            // Only a slot named exactly "Background" (case-sensitive) gets white
                            // instead of the grey placeholder.
                            if (image.Name == "Background")
                            {
                                border.Background = new SolidColorBrush(Colors.White);
                            }
                            else if (this._SelectedImage != null && this._SelectedImage == image)
                            {
                                border.Background = new SolidColorBrush(Color.FromArgb(255, 255, 201, 14)); // gold
                            }
                            else
                            {
                                border.Background = new SolidColorBrush(Colors.LightGray);
                            }
                        }
                        else
                        {
                            // With borders hidden, the thickness is zero and the transparent fill
                            // from above stays, so the empty slot is invisible but still
                            // clickable.
                            border.BorderBrush = new SolidColorBrush(this._EmptySlotBorderColor);
                            border.BorderThickness = new Thickness(0);
                        }

                       
                    }

                    // check if template image is rotated & apply rotate transform
                    if (image.Rotate > 0)
                    {
                        // Rotation pivots on the slot centre; for example, a 200x100 slot turns
                        // about (100, 50). Zero or negative angles leave no transform.
                        border.RenderTransform = new RotateTransform() { Angle = image.Rotate, CenterX=image.Width/2,CenterY=image.Height/2 };
                    }

                    // assign LEFT, TOP, & zIndex for imageFrame
                    Canvas.SetLeft(border, image.Left);
                    Canvas.SetTop(border, image.Top);
                    Canvas.SetZIndex(border,image.ZIndex);

                    // add imageFrame to masterCanvas
                    masterCanvas.Children.Add(border);
                }
            }

            // return masterCanvas
            return masterCanvas;
        }

        /// <summary>
        /// This overload takes an explicit outline thickness for empty slots. Filled slots get no
        /// selection highlight here, and empty slots always receive a fill colour, even when
        /// borders are hidden.
        /// </summary>
        public Canvas Render(Template template, bool showBorders,double borderThickness)
        {
             // create master canvas
            Canvas masterCanvas = new Canvas() { Width = template.Width, Height = template.Height, Background = new SolidColorBrush(template.BackgroundColor) };

            // loop through images

            if (template.Images.Count > 0)
            {
                foreach (TemplateImage image in template.Images)
                {

                    // create imageFrame
                    Border border = new Border()
                    {
                        Width = image.Width,
                        Height = image.Height,
                        Tag = image,
                        IsHitTestVisible = true
                    };

                    border.MouseLeftButtonDown += _MouseButtonDownEventHandlerDelegate;
                    border.MouseLeftButtonUp += _MouseButtonUpEventHandlerDelegate;
                    
                    // if image is not null
                    if (image.Image != null)
                    {
                        // create imageBrush
                        ImageBrush imageBrush = new ImageBrush() { ImageSource = image.Image, Stretch = System.Windows.Media.Stretch.Uniform };

                        // assign imageBrush to background of imageFrame
                        border.Background = imageBrush;

                        border.BorderThickness = this._BorderThickness;
                        border.BorderBrush = new SolidColorBrush(this._FilledSlotBorderColor);
                        
                    }
                    else
                    {
                        // The fill is chosen before the showBorders check, so it applies whether
                        // or not borders are shown.
                        if (image.Name == "Background")
                        {
                            border.Background = new SolidColorBrush(Colors.White);
                        }
                        else if (this._SelectedImage != null && this._SelectedImage == image)
                        {
                            // Alpha 0 makes this brush fully transparent, so a selected empty slot
                            // shows whatever lies beneath it.
                            border.Background = new SolidColorBrush(Color.FromArgb(0, 255, 201, 14)); // gold
                            border.BorderThickness = new Thickness(4);
                        }
                        else
                        {
                            border.Background = new SolidColorBrush(Colors.LightGray);
                        }
                        // Replaces any thickness set in the branch above, so every empty slot
                        // starts from borderThickness before the showBorders check.
                        border.BorderThickness = new Thickness(borderThickness);

                        if (showBorders)
                        {
                            if (this._SelectedImage != null && this._SelectedImage == image)
                            {
                                border.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 255, 201, 14));
                                // The selected empty slot gets a 4-pixel outline drawn with the
                                // same alpha-0 colour as its fill.
                                border.BorderThickness = new Thickness(4);
                            }
                            else
                            {
                                // Unselected empty slots are outlined in black at borderThickness;
                                // with a thickness of 0, no outline shows.
                                border.BorderBrush = new SolidColorBrush(this._EmptySlotBorderColor);
                            }
                        }
                        else
                        {
                            border.BorderBrush = new SolidColorBrush(this._EmptySlotBorderColor);
                            // With borders hidden, the outline is removed but the fill chosen
                            // above stays.
                            border.BorderThickness = new Thickness(0);
                        }
                    }

                    // check if template image is rotated & apply rotate transform
                    if (image.Rotate > 0)
                    {
                        // Uses the same centre pivot and positive-only rule as the other overload.
                        border.RenderTransform = new RotateTransform() { Angle = image.Rotate, CenterX = image.Width / 2, CenterY = image.Height / 2 };
                    }

                    // assign LEFT, TOP, & zIndex for imageFrame
                    Canvas.SetLeft(border, image.Left);
                    Canvas.SetTop(border, image.Top);
                    Canvas.SetZIndex(border, image.ZIndex);

                    // add imageFrame to masterCanvas
                    masterCanvas.Children.Add(border);
                }
            }

            // return masterCanvas
            return masterCanvas;
        }
    }
}
