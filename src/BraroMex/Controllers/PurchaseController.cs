/*
 * Exposes purchase operations as bearer-authenticated POST endpoints. Each endpoint builds a fresh
 * PurchasesManager over eleven newly created data-access objects, calls one manager method and
 * wraps the outcome in a shared response envelope. A non-null or true result becomes 200 with the
 * value in Data, a null or false result becomes 400 with "Incorrect data", and any exception
 * becomes 500 carrying the exception's message. Operations whose manager call returns nothing
 * report success only by not throwing. No state survives between requests, and one action writes
 * an uploaded payment image to disk instead of calling the manager.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Welmetro.Data;
using Welmetro.Domain;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace BraroMex.Controllers
{
    /// <summary>
    /// The [controller] token drops the "Controller" suffix, so this action resolves to POST
    /// v1/Purchase/SavePurchase. Every action needs a bearer token. ApiController binds complex
    /// parameters from the body and returns 400 itself when model validation fails, before the
    /// action body runs.
    /// </summary>
    [ApiController]
    [Route("v1/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]

    public class PurchaseController : ControllerBase
    {
        /// <summary>
        /// Stores the purchase described by the request and returns the manager's
        /// ResponseSavePurchase in Data.
        /// </summary>
        [HttpPost]
        public IActionResult SavePurchase(RequestPurchases requestPurchases)
        {
            try
            {
                // Every action passes the same eleven new DAL objects in the same order, so a
                // change to the manager's constructor has to be repeated at each of these call
                // sites.
                ResponseSavePurchase purchaseId = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).SavePurchase(requestPurchases);

                // Only a null result is treated as rejected input. A returned object with empty or
                // default fields still counts as success.
                if (purchaseId != null)
                {
                    // Error false together with the payload in Data is the success shape that
                    // every action in this controller shares.
                    var response = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = purchaseId,
                        Message = "Success"
                    };

                    return Ok(response);
                }
                else
                {
                    // ResponseBadRequest carries no Data, so a client sees only the generic
                    // message and cannot tell which field was rejected.
                    var response = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(response);
                }

            }
            catch (Exception e)
            {
                // The thrown exception's message text goes to the client unchanged, whichever
                // layer raised it.
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                // An explicit 500 separates thrown failures from the 400 returned when the manager
                // answers null.
                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Returns whatever PurchasesByUserPagination builds for the request, in the same
        /// null-to-400 and exception-to-500 envelope.
        /// </summary>
        [HttpPost]
        public IActionResult PurchasesByUser(RequestPurchasesByUser requestPurchasesByUser)
        {
            try
            {
                var listPurchases = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                    new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).PurchasesByUserPagination(requestPurchasesByUser);

                // An empty page is not null, so a user with no purchases still gets 200.
                if (listPurchases != null)
                {
                    var response = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = listPurchases,
                        Message = "Success"
                    };

                    return Ok(response);
                }
                else
                {
                    var response = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(response);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Returns the detail rows that DetailPurchasesByPurchasePagination produces for one
        /// purchase.
        /// </summary>
        [HttpPost]
        public IActionResult DetailPurchasesByPurchase(RequestDetailPurchasesByPurchase requestDetailPurchasesByPurchase)
        {
            try
            {
                var listPurchases = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                    new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).DetailPurchasesByPurchasePagination(requestDetailPurchasesByPurchase);


                // As in the other list actions, only null turns into 400; an empty collection is a
                // success.
                if (listPurchases != null)
                {
                    var response = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = listPurchases,
                        Message = "Success"
                    };

                    return Ok(response);
                }
                else
                {
                    var response = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(response);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// DeletePurchase returns nothing here, so the action cannot report a missing purchase.
        /// Success means only that no exception was thrown, and Data is the fixed string "Ok".
        /// </summary>
        [HttpPost]
        public IActionResult DeletePurchase(RequestDeletePurchase requestDeletePurchase)
        {
            try
            {
                new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).DeletePurchase(requestDeletePurchase);


                // The literal "Ok" stands in for a result value, because there is nothing to
                // return.
                var response = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = "Ok",
                    Message = "Success"
                };

                return Ok(response);

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                // A failed deletion can only surface as this 500, with the manager's exception
                // text.
                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Takes a form file, inferred from the IFormFile parameter type. It saves the file without
        /// involving the manager, and the returned generated name is the only handle to the stored
        /// file.
        /// </summary>
        [HttpPost]
        public IActionResult SavePaymentImage(IFormFile imageFile)
        {
            try
            {
                // The conditions short-circuit, so the null check guards the Length and FileName
                // reads. The extension is lowercased before the lookup, so "Receipt.PNG" passes.
                // "scan.pdf", or a name with no extension (which gives ""), falls through to the
                // 400.
                if (imageFile != null && imageFile.Length > 0 && new[] { ".jpg", ".jpeg", ".png", ".gif", ".webp" }.Contains(Path.GetExtension(imageFile.FileName).ToLower()))
                {
                    // Guarda la imagen en el servidor
                    var uploadsFolder = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/PaymentImg");
                    // A new GUID replaces the client's base name so uploads don't collide. The
                    // extension keeps its original case, so "Receipt.PNG" is stored as
                    // "<guid>.PNG".
                    var uniqueFilename = Guid.NewGuid().ToString() + Path.GetExtension(imageFile.FileName);
                    // The folder is resolved against the process's working directory, so the
                    // target moves if the application is started from elsewhere.
                    var filePath = Path.Combine(uploadsFolder, uniqueFilename);

                    // FileMode.Create overwrites an existing file with the same name. If the
                    // PaymentImg folder does not exist, the constructor throws and the catch
                    // returns 500.
                    using (var fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        // The using block closes the stream before the response is built, so the
                        // file is complete on disk by the time its name is returned.
                        imageFile.CopyTo(fileStream);
                    }

                    // Devuelve respuesta exitosa
                    var response = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = uniqueFilename,
                        Message = "Success"
                    };
                    // Data holds just the generated file name, not a path or URL.
                    return Ok(response);
                }
                else
                {
                    // A missing file, an empty file and a disallowed extension all produce the
                    // same 400 message.
                    var response = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "No image uploaded"
                    };
                    return BadRequest(response);
                }
            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };
                // I/O errors while creating or copying the file end here, and their message is
                // returned as the response text.
                return StatusCode(500, response);
            }

        }

        /// <summary>
        /// Records a payment deposit through the manager. Like DeletePurchase, it has no return
        /// value, so any outcome that doesn't throw is reported as "Ok".
        /// </summary>
        [HttpPost]
        public IActionResult SavePaymentDeposit(RequestPaymentDeposit requestPaymentDeposit)
        {
            try
            {
                new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                    new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).SavePaymentDeposit(requestPaymentDeposit);


                var response = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = "Ok",
                    Message = "Success"
                };

                return Ok(response);

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Returns the admin listing built by GetPurchaseForAdminPagination, with null mapped to
        /// 400.
        /// </summary>
        [HttpPost]
        public IActionResult GetPurchaseForAdmin(RequestPurchaseForAdmin requestPurchaseForAdmin)
        {
            try
            {
                // This local holds the manager's result, so the envelope below is named resp to
                // avoid a clash.
                var response = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).GetPurchaseForAdminPagination(requestPurchaseForAdmin);

                if (response != null)
                {
                    var resp = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(resp);
                }
                else
                {
                    var resp = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(resp);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }


        /// <summary>
        /// Loads a purchase for admin editing. It shares RequestEditPurchaseAndDetail with
        /// GetPurchaseDetailForAdmin, and the two actions differ only in the manager method they
        /// call.
        /// </summary>
        [HttpPost]
        public IActionResult GetEditPurchaseAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            try
            {
                var response = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).GetEditPurchaseAdmin(requestEditPurchase);

                if (response != null)
                {
                    var resp = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(resp);
                }
                else
                {
                    var resp = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(resp);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Same request type as GetEditPurchaseAdmin, but it returns the purchase's detail data
        /// from GetPurchaseDetailForAdmin.
        /// </summary>
        [HttpPost]
        public IActionResult GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            try
            {
                var response = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).GetPurchaseDetailForAdmin(requestEditPurchase);

                if (response != null)
                {
                    var resp = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(resp);
                }
                else
                {
                    var resp = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(resp);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// UpdatePurchase returns a bool rather than an object, so the success test below checks
        /// the flag instead of null.
        /// </summary>
        [HttpPost]
        public IActionResult UpdatePurchase(RequestUpdatePurchaseAdmin requestUpdatePurchase)
        {
            try
            {
                var response = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                        new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).UpdatePurchase(requestUpdatePurchase);

                // On true, Data is the boolean itself. On false, the client gets the generic 400
                // rather than a reason.
                if (response)
                {
                    var resp = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(resp);
                }
                else
                {
                    var resp = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(resp);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }


        /// <summary>
        /// Builds the purchase-level report from GetPurchaseForReport. It shares
        /// RequestPurchaseForReport with GenerateDetailPurchaseReport.
        /// </summary>
        [HttpPost]
        public IActionResult GeneratePurchaseReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            try
            {
                var response = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).GetPurchaseForReport(requestPurchaseForReport);

                if (response != null)
                {
                    var resp = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(resp);
                }
                else
                {
                    var resp = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(resp);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Same request type as the purchase report, but it calls GetDetailPurchaseForReport for
        /// line-level rows.
        /// </summary>
        [HttpPost]
        public IActionResult GenerateDetailPurchaseReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            try
            {
                var response = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).GetDetailPurchaseForReport(requestPurchaseForReport);

                if (response != null)
                {
                    var resp = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = response,
                        Message = "Success"
                    };

                    return Ok(resp);
                }
                else
                {
                    var resp = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(resp);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Lists purchases through GetPurchasesByWholesale, following the same null-to-400
        /// convention.
        /// </summary>
        [HttpPost]
        public IActionResult GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            try
            {
                var listPurchases = new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).GetPurchasesByWholesale(request);

                if (listPurchases != null)
                {
                    var response = new ResponseSuccessRequest()
                    {
                        Error = false,
                        Data = listPurchases,
                        Message = "Success"
                    };

                    return Ok(response);
                }
                else
                {
                    var response = new ResponseBadRequest()
                    {
                        Error = true,
                        Message = "Incorrect data"
                    };

                    return BadRequest(response);
                }

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }

        /// <summary>
        /// Calls ApprobeShippingStatusPurchase for the given purchase id. There is no return value
        /// to check, so the only failure path is an exception, which becomes 500.
        /// </summary>
        [HttpPost]
        public IActionResult ApprobeShippingStatusPurchase(RequestPurchaseId request)
        {
            try
            {
                new PurchasesManager(new PurchaseDAL(), new StoreInventoryDAL(), new UserNetworkDAL(), new ProductDAL(), new UserCommissionDAL(), new MovementOfCommitteesDAL(),
                     new ApplicationLogDAL(), new PromotionDAL(), new TypePurchaseDAL(), new UserDAL(), new TravelPointsDAL()).ApprobeShippingStatusPurchase(request);


                // As in the other void-style actions, Data is the literal "Ok" and confirms only
                // that the call completed.
                var response = new ResponseSuccessRequest()
                {
                    Error = false,
                    Data = "Ok",
                    Message = "Success"
                };

                return Ok(response);

            }
            catch (Exception e)
            {
                var response = new ResponseBadRequest()
                {
                    Error = true,
                    Message = e.Message
                };

                return StatusCode(500, response);
            }
        }
    }
}
