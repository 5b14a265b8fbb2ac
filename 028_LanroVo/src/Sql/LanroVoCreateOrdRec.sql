CREATE PROCEDURE LanroVoCreateOrdRec
    @LastCode nvarchar(8),
    @PoDaysSupply int,
    @ProdDaysSupply int,
    @DockToStockDays int,
    @RoundUp nvarchar(1),
    @PoUseCalendar nvarchar(1),
    @ProdUseCalendar nvarchar(1)
AS
-- Makes order recommendations of the planned supplies, numbered on from @LastCode: purchase
-- PO for planned purchase orders and requisitions, production PRD for planned production and
-- work orders, PHTM for phantom items. The planned supplies of an item and warehouse due within
-- the days of supply of the first one are combined to one recommendation due on the first date.
-- With @RoundUp Y the quantity is raised to the item minimum order quantity and rounded up to
-- its order multiple. The order-by date is the due date less the lead time, and less the
-- dock-to-stock days for purchases, less the company holidays in between when the calendar is
-- used. Purchases get the item preferred vendor, and the average monthly usage comes from the
-- invoiced quantities of the last @LBSIPEGP.U_NumMthsAvg months.
INSERT INTO [@LBSIPEGO] (Code, Name, U_SupType, U_SupWhs, U_CardCode, U_ItemCode, U_QtyReq, U_DueDate,
    U_OrderByDate, U_OrdrMulti, U_MinOrdrQty, U_AvgUsage)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY R.ItemCode, R.WhsCode, R.DueDate)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY R.ItemCode, R.WhsCode, R.DueDate)),
    R.SupType, R.WhsCode, (CASE R.SupType WHEN 'PO' THEN IFNULL(OITM.CardCode, '') ELSE '' END), R.ItemCode,
    (CASE WHEN @RoundUp = 'Y' AND IFNULL(OITM.OrdrMulti, 0) > 0
          THEN CEILING(max(R.Qty, IFNULL(OITM.MinOrdrQty, 0)) / OITM.OrdrMulti) * OITM.OrdrMulti
          WHEN @RoundUp = 'Y' THEN max(R.Qty, IFNULL(OITM.MinOrdrQty, 0))
          ELSE R.Qty END),
    R.DueDate,
    date(julianday(R.StartDate) - (CASE WHEN (CASE R.SupType WHEN 'PO' THEN @PoUseCalendar ELSE @ProdUseCalendar END) = 'Y' THEN
        (SELECT IFNULL(SUM(max(0, min(julianday(HLD1.EndDate), julianday(R.DueDate)) - max(julianday(HLD1.StrDate), julianday(R.StartDate)) + 1)), 0)
         FROM HLD1 INNER JOIN OADM ON OADM.HldCode = HLD1.HldCode) ELSE 0 END)),
    IFNULL(OITM.OrdrMulti, 0), IFNULL(OITM.MinOrdrQty, 0),
    IFNULL((SELECT SUM(INV1.Quantity) FROM INV1 INNER JOIN OINV ON OINV.DocEntry = INV1.DocEntry
            WHERE INV1.ItemCode = R.ItemCode AND date(OINV.DocDate) >= date(GETDATE(), printf('-%d months', PEGP.U_NumMthsAvg))), 0)
        / (CASE WHEN PEGP.U_NumMthsAvg > 0 THEN PEGP.U_NumMthsAvg ELSE 1 END)
FROM (SELECT X.*, date(julianday(X.DueDate) - IFNULL(OITM.LeadTime, 0)
             - (CASE X.SupType WHEN 'PO' THEN @DockToStockDays ELSE 0 END)) AS StartDate
      FROM (SELECT G.ItemCode, G.WhsCode, G.SupType, MIN(G.DueDate) AS DueDate, SUM(G.Qty) AS Qty
      FROM (SELECT S.U_ItemCode AS ItemCode, S.U_SupWhsCode AS WhsCode, S.U_SupQtyDue AS Qty, date(S.U_SupDue) AS DueDate,
                   (CASE WHEN OITM.Phantom = 'Y' THEN 'PHTM' WHEN S.U_SupType IN ('PPRDORD','PWO') THEN 'PRD' ELSE 'PO' END) AS SupType,
                   (CASE WHEN (CASE WHEN S.U_SupType IN ('PPO','PPOREQ') THEN @PoDaysSupply ELSE @ProdDaysSupply END) > 0
                         THEN CAST((julianday(S.U_SupDue) - julianday(MIN(S.U_SupDue) OVER (PARTITION BY S.U_ItemCode, S.U_SupWhsCode)))
                                   / (CASE WHEN S.U_SupType IN ('PPO','PPOREQ') THEN @PoDaysSupply ELSE @ProdDaysSupply END) AS INTEGER)
                         ELSE S.Code END) AS Bucket
            FROM [@LBSIPEGS] S
            INNER JOIN OITM ON OITM.ItemCode = S.U_ItemCode
            WHERE S.U_SupType IN ('PPO','PPOREQ','PPRDORD','PWO') AND S.U_SupQtyDue > 0) G
      GROUP BY G.ItemCode, G.WhsCode, G.SupType, G.Bucket) X
      INNER JOIN OITM ON OITM.ItemCode = X.ItemCode) R
INNER JOIN OITM ON OITM.ItemCode = R.ItemCode
LEFT JOIN (SELECT IFNULL(MIN(U_NumMthsAvg), 0) AS U_NumMthsAvg FROM [@LBSIPEGP]) PEGP ON 1 = 1;
